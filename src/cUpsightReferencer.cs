/*
 * On `Awake`, passes this object's `UpsightInit` component to the master manager.
 */
using UnityEngine;

public class cUpsightReferencer : MonoBehaviour
{
    void Awake()
    {
        cMasterManager.GetInstance().m_UpsightInitObject = this.GetComponent<UpsightInit>();
    }
}
