/*
 * Drives a companion clone that flies up from below the screen, trails the character controller at
 * a fixed offset while firing, and flies back down when its timed weapon runs out. SetCharacter
 * must run first to cache the weapon scripts, then Initialise fixes the offset, and Activate
 * starts a cycle through SetState. Update advances a per-state timer, moves the clone for the
 * current state and counts down m_ActiveTimer, calling Deactivate itself when it reaches zero. The
 * controller, reached through cMasterManager, supplies the target position, timings, scale and the
 * weapon indicator callbacks.
 */
using UnityEngine;

public class cCharacterClone : MonoBehaviour
{
    /// <summary>
    /// States run DISABLED, SPAWNING, IN_PLAY, ENDING and back to DISABLED; SetState is the one
    /// place that assigns m_State.
    /// </summary>
    enum eState
    {
        STATE_DISABLED,
        STATE_SPAWNING,
        STATE_IN_PLAY,
        STATE_ENDING,
    }

    // Cached Components
    private cProjectileWeapon   m_ProjectileWeaponScript;
    private cLightningWeapon    m_LightningWeaponScript;
    private cObjectDeath        m_DeathScript;
    private BoxCollider         m_BoxCollider;
    private GameObject          m_SourceCharacter;
    private cCharacterController m_Controller;

    private eState              m_State;
    [HideInInspector]
    public cWeaponManager.eWeapons m_WeaponType;
    /// <summary>
    /// Index 0 places the clone on the negative x side of the controller; any other index uses the
    /// positive side.
    /// </summary>
    private int                 m_Index;
    private float               m_StateTimer;
    [HideInInspector]
    public float                m_ActiveTimer;
    /// <summary>
    /// Below-screen point the clone travels from when spawning starts from DISABLED and to on each
    /// entry to ENDING.
    /// </summary>
    private Vector3             m_OffscreenPosition = new Vector3();
    private Vector3             m_TargetPosition = new Vector3();
    private Vector3             m_OffsetPos = new Vector3();

    public void Initialise(int nIndex)
    {
        m_Index = nIndex;

        m_Controller = cMasterManager.GetInstance().m_CharacterManager.m_CharacterController;

        // Sort out offset
        m_OffsetPos.x = m_Index == 0 ? -m_Controller.m_CloneOffset.x : m_Controller.m_CloneOffset.x;
        m_OffsetPos.z = m_Controller.m_CloneOffset.y;
        // The y offset is read from the local z of the controller weapon's first spawn point,
        // which must exist.
        m_OffsetPos.y = m_Controller.GetWeaponScript().m_SpawnPoints[0].transform.localPosition.z;
    }

	public void Update()
    {
        float fDt =  Time.deltaTime;

        m_StateTimer += fDt;

        // Based on state
        switch(m_State)
        {
            /* Spawning / Unspawning */
            case eState.STATE_SPAWNING:

                // Get the target position
                m_TargetPosition = m_Controller.transform.position + m_OffsetPos;

                // Spawning movement
                float fSpawnInterp = Mathf.SmoothStep(0.0f, 1.0f, m_StateTimer / m_Controller.m_CloneSpawnTime);
                // SmoothStep eases timer / m_CloneSpawnTime and clamps it at 1; with a 1 s spawn
                // time, 0.5 s in gives 0.5, so the clone is halfway from m_OffscreenPosition to a
                // target that still follows the controller.
                transform.position = m_OffscreenPosition + (m_TargetPosition - m_OffscreenPosition) * fSpawnInterp;
                
                if (m_StateTimer > m_Controller.m_CloneSpawnTime)
                {
                    SetState(eState.STATE_IN_PLAY);
                }
                break;

            /* Floating */
            case eState.STATE_IN_PLAY:

                // Get the target position
                m_TargetPosition = m_Controller.transform.position + m_OffsetPos;

                // Set the transition comfortably there
                Vector3 velocity = new Vector3();
                // velocity is new each frame, so SmoothDamp starts from rest on every call and the
                // clone lags behind the target, with m_CloneDelay as the smoothing time.
                transform.position = Vector3.SmoothDamp(transform.position, m_TargetPosition, ref velocity, m_Controller.m_CloneDelay);
                
                if (cMasterManager.GetInstance().m_GameManager.GetState() == cGameManager.eState.PLAYING)
                {
                    // The value before this frame's countdown is kept so the indicator test fires
                    // only on the frame the timer crosses the threshold downward: with a threshold
                    // of 2, going from 2.01 to 1.99 triggers it once. A timer that starts at or
                    // below the threshold never triggers it.
                    float fTimeLeft = m_ActiveTimer;

                    // If there is no major thing going on accross the server
                    if (!cMasterManager.GetInstance().m_EnemyManager.IsBossBusy() &&
                        !cMasterManager.GetInstance().m_CharacterManager.m_CharacterController.IsCelebrating())
                    {
                        // Reduce the active timer
                        m_ActiveTimer -= fDt;
                    }
                    
                    // tell the character controller if the weapon indicator time has passed
                    float fIndicatorTime = cMasterManager.GetInstance().m_TweakablesManager.m_WeaponIndicatorTime;
                    if (m_ActiveTimer <= fIndicatorTime && fTimeLeft > fIndicatorTime)
                    {
                        m_Controller.OnWeaponIndicatorTime();
                    }

                    // Dissappee when Active timer is up
                    if (m_ActiveTimer <= 0.0f)
                    {
                        Deactivate(false);
                    }
                }
            break;

            /* Unspawning / Unspawning */
            case eState.STATE_ENDING:

                // Spawning movement
                float fEndInterp = Mathf.SmoothStep(1.0f, 0.0f, m_StateTimer / m_Controller.m_CloneSpawnTime);
                // SmoothStep from 1 to 0 runs the spawn path in reverse; m_TargetPosition is not
                // updated here, so the clone leaves from the last point it followed in IN_PLAY.
                transform.position = m_OffscreenPosition + (m_TargetPosition - m_OffscreenPosition) * fEndInterp;
                
                if (m_StateTimer > m_Controller.m_CloneSpawnTime)
                {
                    SetState(eState.STATE_DISABLED);
                }
            break;
        }

        // Scale is reapplied every frame, so changes to m_CloneScale take effect at once.
        transform.localScale = new Vector3(m_Controller.m_CloneScale, m_Controller.m_CloneScale, m_Controller.m_CloneScale);

    }

    private void SetState(eState newState)
    {
        switch (newState)
        {
            /* STATE_SPAWNING */
            case eState.STATE_SPAWNING:
                // enable the character
                gameObject.SetActive(true);

                // Places the character spawning from below the screen
                if(m_State == eState.STATE_DISABLED) 
                {
                    // Where is the character
                    Vector2 spawnScreenPos = cMasterManager.GetInstance().m_EnvironmentManager.GetScreenPosition(m_Controller.transform.position);
                
                    // Put it below screen
                    spawnScreenPos.y = -Screen.height * 0.2f;
                    // The point keeps the controller's screen x and sits 20% of the screen height
                    // below the bottom edge, converted back to world space.
                    transform.position = cMasterManager.GetInstance().m_EnvironmentManager.GetWorldPosition(spawnScreenPos);
                
                    m_OffscreenPosition = transform.position;
                }
                else
                {
                    // Spawning again while already spawning, in play or ending skips the fly-in
                    // and goes straight to IN_PLAY, which starts firing and follows the controller
                    // from the current position.
                    newState = eState.STATE_IN_PLAY;
                }

                
            break;

            /* STATE_DISABLED */
            case eState.STATE_DISABLED:
                // An inactive object gets no Update calls, so the clone stays still until the next
                // Activate turns it back on.
                gameObject.SetActive(false);
            break;

            /* STATE_ENDING */
            case eState.STATE_ENDING:

                // Off screen below screen
                Vector2 endScreenPos = cMasterManager.GetInstance().m_EnvironmentManager.GetScreenPosition(m_Controller.transform.position);
                endScreenPos.y = -Screen.height*0.2f;
                // The exit point is recomputed from the controller's current screen x, so the
                // clone drops below where the controller is now.
                m_OffscreenPosition = cMasterManager.GetInstance().m_EnvironmentManager.GetWorldPosition(endScreenPos);
                
            break;

            default:
            break;
        }

        // Reset state timer
        if (m_State != newState)
        {
            // The timer resets only on a real change, which includes SPAWNING turned into IN_PLAY
            // above.
            m_StateTimer = 0.0f;
        }

        // Entering IN_PLAY starts whichever weapon m_WeaponType selects, so Activate must set
        // m_WeaponType before it calls SetState.
        if (newState == eState.STATE_IN_PLAY)
        {
            if (m_WeaponType == cWeaponManager.eWeapons.LIGHTNING_CLONES)
            {
                if (!m_LightningWeaponScript.IsFiring())
                {
                    m_LightningWeaponScript.Fire(0.0f);
                }
            }
            else
            {
                if (!m_ProjectileWeaponScript.IsFiring())
                {
                    m_ProjectileWeaponScript.Fire(0.0f);
                }
            }
        }

        m_State = newState;
    }

    public void Activate(cWeaponManager.eWeapons weaponType, cWeaponManager.eProjectiles projectileType, float fActiveTime)
    {
        // Set the weapon and projectile type of the attached weapon script
        cWeaponInfo sWeaponInfo = cMasterManager.GetInstance().m_WeaponManager.GetWeaponInfo(weaponType);
             
        // Set the speed of the attached weapon script
        // Only for regular attached weapon
        if (weaponType != cWeaponManager.eWeapons.LIGHTNING_CLONES)
        {
            // Both components of m_SpawnRate take the same multiplier and the fire rate override
            // is set to 1.
            m_ProjectileWeaponScript.SetType(weaponType, 0.0f);
            m_ProjectileWeaponScript.m_SpawnRate.x = sWeaponInfo.m_FireRateMultiplier;
            m_ProjectileWeaponScript.m_SpawnRate.y = sWeaponInfo.m_FireRateMultiplier;
            m_ProjectileWeaponScript.SetProjectile(projectileType);
            m_ProjectileWeaponScript.SetOverrideFireRate(1.0f);
        }
        else // one case for lightning
        {
            // The lightning path ignores projectileType and only sets the rate values.
            m_LightningWeaponScript.m_SpawnRate.x = sWeaponInfo.m_FireRateMultiplier;
            m_LightningWeaponScript.m_SpawnRate.y = sWeaponInfo.m_FireRateMultiplier;
            m_LightningWeaponScript.SetOverrideFireRate(1.0f);
        }

        // Store the weapon type
        m_WeaponType = weaponType;

        // Set it to non caster raycastable
        SetLayerRecursively(gameObject, 9);

        // Set the new state to SPAWNING
        SetState(eState.STATE_SPAWNING);

        // Set the active timer
        m_ActiveTimer = fActiveTime;

    }

    /// <summary>
    /// bInstant hides the clone at once; otherwise it flies down over m_CloneSpawnTime before being
    /// disabled. Both weapons are stopped whatever m_WeaponType is.
    /// </summary>
    public void Deactivate(bool bInstant)
    {
        // Disable instantly
        if(bInstant)
        {
            SetState(eState.STATE_DISABLED);
        }
        // Unspawn
        else
        { 
            SetState(eState.STATE_ENDING);
        }

        // CeaseFire for both weapons
        m_ProjectileWeaponScript.CeaseFire();
        m_LightningWeaponScript.CeaseFire();

        // Stop weapon indicator
        m_Controller.StopWeaponIndicator();

        // Set the active timer
        m_ActiveTimer = 0.0f;
    }

    /// <summary>
    /// Must run before Activate or Deactivate, since they use the weapon scripts cached here;
    /// unparenting with worldPositionStays false keeps the local transform values as world values.
    /// </summary>
    public void SetCharacter(GameObject Character)
    {
        // Don't need a parent
        transform.SetParent(null,false);

        // Get this clone's weapon script
        m_ProjectileWeaponScript = gameObject.GetComponent<cWeapon>() as cProjectileWeapon;

        // Death script
        m_DeathScript = gameObject.GetComponent<cObjectDeath>();
        
        // Box Collider
        m_BoxCollider = gameObject.GetComponentInChildren<BoxCollider>();

        // Lightning script
        m_LightningWeaponScript = gameObject.GetComponent<cLightningWeapon>();

        // If no lightning script, use the projectile weapon's spawn points for firing
        if (!m_LightningWeaponScript)
        {
            m_LightningWeaponScript = gameObject.AddComponent<cLightningWeapon>();
            // The added lightning weapon shares the projectile weapon's spawn point array instead
            // of holding a copy.
            m_LightningWeaponScript.m_SpawnPoints = m_ProjectileWeaponScript.m_SpawnPoints;
        }

        // Diable unnessesary scripts
        m_DeathScript.enabled = false;
        m_BoxCollider.enabled = false;
    }

    /// <summary>
    /// Depth-first: sets the layer on go and then on every descendant.
    /// </summary>
    void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayerRecursively(t.GetChild(i).gameObject, layer);
        }
    }
}
