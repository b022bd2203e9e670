using UnityEngine;

/// <summary>
/// Llama pod screen: each showing rolls a pod reward, awards it, and counts the coins collected on it.
/// </summary>
public class cLlamaPodScreen : cGiftScreen
{
    protected override void Awake()
    {
        cMasterManager.GetInstance().m_FreeGiftManager.m_LlamaPodScreen = this;
    }

    protected override bool IsLlamaPod()
    {
        return true;
    }
}
