/*
 * On each enable after the first, wraps the screenshot manager's current texture in a new
 * full-size sprite pivoted at its centre and shows it. Nothing changes when there is no texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class cScreenShotScreen : cScreenInitialiser
{
    public Image        m_ScreenShot;


    public override void OnEnable()
    {
        if (m_bInitialised == true && cMasterManager.GetInstance().m_ScreenShotManager != null)
        {
            Texture2D screenShot    = cMasterManager.GetInstance().m_ScreenShotManager.m_CurrentScreenShot;

            if (screenShot)
            {
                Sprite sprite = Sprite.Create(screenShot, new Rect(0, 0, screenShot.width, screenShot.height), new Vector2(0.5f, 0.5f));

                m_ScreenShot.sprite = sprite;
            }
        }

        base.OnEnable();
    }
}
