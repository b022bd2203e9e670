/*
 * On each enable after the first, shows the weapon notification according to a saved player flag.
 * Every frame it hides the pointing finger while the weapon-store or change-character tutorial is
 * active, and shows it otherwise.
 */
using UnityEngine;

public class cTitleScreen : cScreenInitialiser
{
    public GameObject       m_Finger;
    public GameObject       m_WeaponNotification;

    public override void OnEnable()
    {
        if(m_bInitialised == true)
        {
            bool bNewWeapon     = cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_NEW_WEAPON_TO_SEE);
            m_WeaponNotification.SetActive(bNewWeapon);
        }

        base.OnEnable();
    }

    // Update is called once per frame
    void Update()
    {
        if (cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_WEAPON_STORE) || 
            cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_CHANGE_CHARACTER))
        {
            // The activeSelf checks mean SetActive is only called when the finger's state actually
            // has to flip, not on every frame.
            if(m_Finger.activeSelf == true)
            {
                m_Finger.SetActive(false);
            }
        }
        else
        {
            if(m_Finger.activeSelf == false)
            {
                m_Finger.SetActive(true);
            }
        }
    }
}
