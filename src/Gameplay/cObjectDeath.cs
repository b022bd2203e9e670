using UnityEngine;

/// <summary>
/// Death of an object: Kill plays the death animation, and the object counts as dead (END_ANIM)
/// once it has played.
/// </summary>
public class cObjectDeath : MonoBehaviour
{
    public enum eState
    {
        ALIVE,
        DYING,
        END_ANIM,
    };

    public string m_DeathTrigger = "Death";
    public string m_DeathState = "Death";

    private eState m_State;
    private Animator m_Animator;
    private float m_fKillTime;

    void OnEnable()
    {
        m_State = eState.ALIVE;
    }

    void Update()
    {
        // The trigger is taken up after the frame Kill ran in.
        if (m_State == eState.DYING && Time.time > m_fKillTime)
        {
            // An animator without the death state ends at once.
            AnimatorStateInfo info = m_Animator.GetCurrentAnimatorStateInfo(0);
            if (!info.IsName(m_DeathState) || info.normalizedTime >= 1.0f)
            {
                m_State = eState.END_ANIM;
            }
        }
    }

    public eState GetState()
    {
        return m_State;
    }

    public void Kill()
    {
        if (m_State != eState.ALIVE)
        {
            return;
        }

        if (GetAnimator() != null)
        {
            m_Animator.SetTrigger(m_DeathTrigger);
            m_fKillTime = Time.time;
            m_State = eState.DYING;
        }
        else
        {
            m_State = eState.END_ANIM;
        }
    }

    /// <summary>
    /// Found on first use, so other components can ask for it in their Awake.
    /// </summary>
    public Animator GetAnimator()
    {
        if (m_Animator == null)
        {
            m_Animator = GetComponentInChildren<Animator>();
        }

        return m_Animator;
    }
}
