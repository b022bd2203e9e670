/*
 * Shared base for pickups that travel across the play area. `Update` advances a timer clamped to
 * the travel time, so subclasses that call `base.Update` first read a percentage between 0 and 1.
 * `LateUpdate` counts a missed pickup and deactivates it once it leaves the environment bounds.
 * The protected `Spawn` converts screen points to world points and starts the trip. The public
 * virtual methods are empty hooks for subclasses.
 */
using UnityEngine;

public class cPickup : MonoBehaviour
{
    public cPickupManager.ePickups m_Type;
    public float m_ObjectRotation;

    [Range(0, 1)]
    public float m_Probability;

    //timers, working out where to go and probability management
    [HideInInspector]
    public float m_AdjustedProbability;
	protected float m_fTimer;
	protected float m_fTravelTime;
	protected Vector3 m_From;
	protected Vector3 m_To;

    // Update is called once per frame
    public virtual void Update()
    {
        m_fTimer += Time.deltaTime;

        // The clamp keeps `m_fTimer / m_fTravelTime` at or below 1 for the lerp in subclasses.
        if (m_fTimer > m_fTravelTime)
        {
            m_fTimer = m_fTravelTime;
        }
    }

    public virtual void LateUpdate()
    {
        // X is tested against the environment's x bounds and Z against their y components. Leaving
        // on any side counts as a missed power-up.
        if (transform.position.x >= cMasterManager.GetInstance().m_EnvironmentManager.m_To.x)
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseRunStat(cSaveDataComponent_Player.eStats.POWERUP_MISSED, 1);
            this.gameObject.SetActive(false);
        }
        else if (transform.position.x <= cMasterManager.GetInstance().m_EnvironmentManager.m_From.x)
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseRunStat(cSaveDataComponent_Player.eStats.POWERUP_MISSED, 1);
            this.gameObject.SetActive(false);
        }
        else if (transform.position.z >= cMasterManager.GetInstance().m_EnvironmentManager.m_To.y)
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseRunStat(cSaveDataComponent_Player.eStats.POWERUP_MISSED, 1);
            this.gameObject.SetActive(false);
        }
        else if (transform.position.z <= cMasterManager.GetInstance().m_EnvironmentManager.m_From.y)
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseRunStat(cSaveDataComponent_Player.eStats.POWERUP_MISSED, 1);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the timer and moves the object to the start point with zeroed rotation. Subclasses
    /// set their own state after calling this.
    /// </summary>
    protected void Spawn(Vector2 ScreenFrom, Vector2 ScreenTo, float fTime)
    {
        // convert this into a percentage of the screen space and then get the world space of it
        m_From = cMasterManager.GetInstance().m_EnvironmentManager.GetWorldPosition(ScreenFrom);
        m_To = cMasterManager.GetInstance().m_EnvironmentManager.GetWorldPosition(ScreenTo);

        m_fTravelTime = fTime;       
        m_fTimer = 0;

        this.gameObject.SetActive(true);
        this.gameObject.transform.localPosition = m_From;
        this.gameObject.transform.localEulerAngles = Vector3.zero;
    }

    public virtual void Spaff(Vector3 Position, cWeaponManager.eWeapons Weapon, float fDelay)
    {
    
    }

    public virtual void Spawn()
    {

    }

    public virtual void Apply(GameObject gameObject)
    {

    }
	
}
