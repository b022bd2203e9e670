using UnityEngine;

/** @brief Controls a Character object outer-with-script (@see cObject) */
public class cCharacter : MonoBehaviour
{
	/* Public */
	public bool					m_OverrideCollision = false;
	public GameObject 			m_AttachPoint = null;
	
	/* Cached components */
	private cObjectDeath		m_Death;
    private Animator            m_Animator;
    private cTrailObject        m_Trail;

    /// <summary>
    /// Sits exactly on the parent's origin; the animator comes from the death component, so without
    /// one triggers do nothing.
    /// </summary>
    void Awake()
    {
        transform.localPosition = Vector3.zero;

        m_Death = gameObject.GetComponent<cObjectDeath>();
        m_Trail = gameObject.GetComponent<cTrailObject>();

        if (m_Death != null)
            m_Animator = m_Death.GetAnimator();
    }

    void OnEnable()
    {
        ActivateTrails(false);
    }

    /* Kills the character */
    public void Kill()
	{
        // Guards against killing twice and restarting the death sequence.
        if(!IsDead())
        {
            if (m_Death != null)
                m_Death.Kill();
            else
                gameObject.SetActive(false);
        
            ActivateTrails(false);
        }
        
    }
	
    /* Returns if the character is dead or not */
	public bool IsDead()
	{
        // If the character is inactive, it counts as dead
        bool bDead = !gameObject.activeInHierarchy;
        
        // If there is a death component and it's state has passed animation then the player is def. dead
        if (m_Death != null && m_Death.GetState() >= cObjectDeath.eState.END_ANIM)
            bDead = true;
        
        return bDead;
    }
    
    /* Restart the character and disable for a potential waiting period */
    public void Restart()
    {
        // Left inactive, so IsDead reports true until something re-enables it.
        gameObject.SetActive(false);
        transform.localEulerAngles = Vector3.zero;
    }

    /* Triggers a named animation */
    public void TriggerAnim(string trigger)
    {
        if (m_Animator != null)
            m_Animator.SetTrigger(trigger);
    }

    public void ActivateTrails(bool bActivate)
    {
        if(m_Trail != null)
            m_Trail.SetActive(bActivate);
    }

    public Animator GetAnimator()
    {
        return m_Animator;
    }
}
