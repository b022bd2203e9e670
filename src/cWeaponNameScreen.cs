/*
 * After each enable past the first, shows the name of the weapon the weapon manager last collected
 * for m_ScreenHoldTime seconds, then hides its own page.
 */
using UnityEngine;
using ElneRex;

public class cWeaponNameScreen : cScreenInitialiser
{
    public TMPro.TextMeshProUGUI        m_WeaponText;
        
    float                               m_Timer;
    public float                        m_ScreenHoldTime    = 3f;

    void Awake()
    {
    }

    public override void OnEnable()
    {
        if(m_bInitialised == true)
        {
            m_Timer = m_ScreenHoldTime;

            UpdateTexts();
        }

        base.OnEnable();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer stops at 0, so the hide request is sent only once. For example, 3 seconds at
        // 60 fps fires after about 180 frames.
        if (m_Timer > 0f)
        {
            m_Timer -= Time.deltaTime;

            if (m_Timer <= 0f)
            {
                m_Timer = 0f;

                cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.WEAPON_NAME_SCREEN, false);
            }
        }
    }

    void                UpdateTexts()
    {
        cWeaponManager.eWeapons weapon  = cMasterManager.GetInstance().m_WeaponManager.GetLastWeaponCollected();
        string weaponName               = cMasterManager.GetInstance().m_WeaponManager.GetWeaponName(weapon);

        m_WeaponText.SetText(weaponName);
    }
}
