/*
 * Holds a static active-screen slot and the page name "changes.htm". Every method body is empty,
 * and OnEnable does not call the base, so m_bInitialised stays false.
 */
using UnityEngine;
using ElneRex;
using I2.Loc;

public class cSummaryOfChangesScreen : cScreenInitialiser
{
    private static cSummaryOfChangesScreen  ms_ActiveScreen     = null;
    
    string                                  m_FileName          = "changes.htm";

    void Awake()
    {
    }

    override public void OnEnable()
    {
    }

    public void initWebView(string pagePath)
    {
    }

    public void OnPageUpdated(bool success)
    {
    }

    public static void CloseActiveView()
    {
    }

    public void closeWebView()
    {
    }
}
