using UnityEngine;

/// <summary>
/// Switches an object's trails on and off together.
/// </summary>
public class cTrailObject : MonoBehaviour
{
    public GameObject[] m_Trails;

    public void SetActive(bool bActive)
    {
        for (int i = 0; i < m_Trails.Length; ++i)
        {
            m_Trails[i].SetActive(bActive);
        }
    }
}
