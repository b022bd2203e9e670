/*
 * Marks the screen as initialised after its first enable, so subclass setup runs only on later
 * enables.
 */
using UnityEngine;

public class cScreenInitialiser : MonoBehaviour
{
    protected bool m_bInitialised = false;

    // Use this for initialization
    virtual public void OnEnable()
    {
        m_bInitialised  = true;
    }
}
