/*
 * Each enable after the first clears the waiting flag and asks the online checker for a new check.
 * On every frame the checker reports no possible connection, the please-wait popup is swapped for
 * the offline popup. BillboardShowing, with scope "more_nick_click" while the screen is active,
 * closes the popup and starts the title-screen state.
 */
using UnityEngine;
using ElneRex;

public class cWaitForVelroroScreen : cScreenInitialiser
{
    bool                    m_WaitingForVelroro     = false;

    void                    Awake()
    {
    }

    public override void    OnEnable()
    {
        if(m_bInitialised == true)
        {
            m_WaitingForVelroro = false;

            //  Trigger the online checker
            cMasterManager.GetInstance().m_OnlineChecker.RequestNewCheck();
        }

        base.OnEnable();
    }

    void    Update()
    {
        bool isOnline = cMasterManager.GetInstance().m_OnlineChecker.isInternetPossiblyAvailable();

        if(isOnline == true)
        {
            if(m_WaitingForVelroro == false)
            {
                m_WaitingForVelroro = true;
            }
        }
        else
        {
            // Runs again on every frame the check stays negative, not just once.
            cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.PLEASE_WAIT_POPUP, false);
            cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.INTERNET_OFFLINE_POPUP);
        }
    }


    void BillboardShowing(string scope)
    {
        //  Billboard was successfully displayed and data received
        if (gameObject.activeInHierarchy == true && scope == "more_nick_click")
        {
            cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.PLEASE_WAIT_POPUP, false);
            cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN, true);
        }
    }
}
