/*
 * Sends a pooled object back to its pool once its lifetime runs out, or immediately if it is
 * disabled before then.
 */
using UnityEngine;

public class cPooledObject : MonoBehaviour
{
    public cPoolManager.eType m_Type;
    public float m_Lifetime = 0.75f;
    float m_fTimer;

    cPoolManager m_PoolManager;

    // Use this for initialization
    void Awake()
    {
        m_PoolManager = cMasterManager.GetInstance().m_PoolManager;
    }

    void OnEnable()
    {
        // The timer restarts from the current lifetime each time the object is enabled, so
        // `SetLifetime` takes effect from the next enable.
        m_fTimer = m_Lifetime;
    }
	
    void OnDisable()
    {
        // The timer check separates an early disable from an expired one. Once `Update` has run
        // the timer down, disabling does not return the object a second time.
        if (m_fTimer > 0)
        {

            m_fTimer = 0;
            m_PoolManager.ReturnToPool<GameObject>(m_Type, this.gameObject);
        }
    }

    public void SetLifetime(float fLifetime)
    {
        m_Lifetime = fLifetime;
    }

	// Update is called once per frame
	void Update ()
    {
        m_fTimer -= Time.deltaTime;
        
        if(m_fTimer <= 0.0f)
        {
            m_PoolManager.ReturnToPool<GameObject>(m_Type, this.gameObject,false);
        }
        return;
	}
}
