using UnityEngine;

public class cSettingsScreen : cScreenInitialiser
{
    public GameObject       m_DebugUnlockAllButton;


    public override void OnEnable()
    {
        // The unlock-all button shows only when the app identifier contains ".elnerex." after its
        // first character.
        if(m_bInitialised == true && m_DebugUnlockAllButton != null)
        {
            m_DebugUnlockAllButton.SetActive(Application.identifier.IndexOf(".elnerex.") > 0);
        }

        base.OnEnable();
    }

    
}
