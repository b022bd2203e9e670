/*
 * Plays a two-phase transition animation. Update waits for the current animator state to finish,
 * forces a garbage collection and calls BeginTransitionOut, which tells the game manager to
 * continue. The next frame fires the TransitionOut trigger and its sound, and once the
 * LlamaTransition_Out state ends, the transition page is hidden. LateUpdate keeps the border
 * mask's cutout rectangle on the animated rect every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class cTransitionScreen : cScreenInitialiser
{
    public Animator         m_AnimController;
    public Image            m_BorderMask;
    public RectTransform    m_AnimatedTransform;

    bool                    m_TransitionedOut;
    bool                    m_Triggered;

    void                    Awake()
    {
        cMasterManager.GetInstance().m_TransitionScreen     = this;
    }

    public override void    OnEnable()
    {
        if(m_bInitialised == true)
        {
            // Cleared on each enable after the first, so the whole sequence replays every time the
            // screen is shown.
            m_TransitionedOut   = false;
            m_Triggered         = false;
        }

        base.OnEnable();
    }

    void    Update()
    {
        if(m_TransitionedOut == false)
        {
            if(m_AnimController.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                System.GC.Collect();

                BeginTransitionOut();
            }
        }
        else
        {
            if (m_Triggered == false)
            {
                m_AnimController.SetTrigger("TransitionOut");

                // Play transition out sound
                cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.SCREEN_TRANSITION_OUT, 0.25f, true, -1, 1f);

                m_Triggered = true;
            }
            else
            {
                // Right after the trigger fires, the animator can still report the previous state.
                // Checking the state name makes sure it is the out clip whose end hides the page.
                if (m_AnimController.GetCurrentAnimatorStateInfo(0).IsName("LlamaTransition_Out") == true)
                {
                    if (m_AnimController.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                    {
                        cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TRANSITION_SCREEN, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Public, so other code can start the out phase without waiting for the first animation to
    /// end.
    /// </summary>
    public void             BeginTransitionOut()
    {
        cMasterManager.GetInstance().m_GameManager.ContinueFromTransition();
        m_TransitionedOut   = true;
    }

    void    LateUpdate()
    {
        Camera cam          = cMasterManager.GetInstance().m_UIManager.m_UICamera;

        // Position is the center axis of the rect
        Vector3[] corners   = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order, so
        // corners[0] holds the minimum and corners[2] the maximum once converted to 0..1 viewport
        // space.
        m_AnimatedTransform.GetWorldCorners(corners);

        // Get the four corners of the transition animated texture in screen coords
        for (int i = 0; i < 4; ++i)
        {
            corners[i] = cam.WorldToViewportPoint(corners[i]);           
        }

        Material maskMaterial = m_BorderMask.material;
        // One pixel in viewport units; on a 1080-pixel-wide camera this is 1/1080. It shrinks the
        // cutout by one pixel on each side.
        float invWidth      = 1f / cam.pixelWidth;
        float invHeight     = 1f / cam.pixelHeight;

        maskMaterial.SetFloat("_CutoutXMin", corners[0].x + invWidth);
        maskMaterial.SetFloat("_CutoutYMin", corners[0].y + invHeight);
        maskMaterial.SetFloat("_CutoutXMax", corners[2].x - invWidth);
        maskMaterial.SetFloat("_CutoutYMax", corners[2].y - invHeight);
    }
}
