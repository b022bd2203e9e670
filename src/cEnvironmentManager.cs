/*
 * Keeps one environment prefab instance alive under this object and swaps or resets it on each
 * restart. Environments are drawn from a shuffle bag that holds the unlocked ones, or the next one
 * is forced. The same type can repeat at most twice in a row, and a repeat reuses the live
 * instance instead of rebuilding it. The class also turns screen points into world points by
 * raycasting from the collision camera, and uses them to set the off-screen limits.
 */
using UnityEngine;

public class cEnvironmentManager : MonoBehaviour {

    /// <summary>
    /// The enum values index m_Environments, so the prefab order must match. ENVIRONMENT_COUNT also
    /// serves as a "none" value for the forced and previous environment.
    /// </summary>
    public enum eEnvironmentType {
        ENVIRONMENT_SPACE,
        ENVIRONMENT_RAINBOW,
        ENVIRONMENT_SNOW,
        ENVIRONMENT_CIRCUS,
        ENVIRONMENT_BREAKFAST,
        ENVIRONMENT_NOODLES,
        ENIVRONMENT_SLIMY,
        ENVIRONMENT_GROOVETOPIA,
        ENIVRONMENT_VOLCANO,
        ENVIRONMENT_SKETCHY,
        ENVIRONMENT_COUNT,
    };

    public Camera          m_Camera;
    public Camera          m_CollisionCamera;
    public bool            m_ForceUnlockAllEnvironments;
    public eEnvironmentType m_ForcedNextEnvironment;

    public Vector2         m_From;
    public Vector2         m_To;

    /* Environment List */
    public GameObject[]    m_Environments;
    private cEnvironment   m_CurrentEnvironment;
    private int            m_CurrentEnvironmentIndex;
    /// <summary>
    /// Starts at ENVIRONMENT_COUNT, so the first Restart never counts as a repeat.
    /// </summary>
    private eEnvironmentType m_PreviousEnvironment = eEnvironmentType.ENVIRONMENT_COUNT;
    private cShuffleBag< eEnvironmentType > m_AvailableEnvironments = new cShuffleBag< eEnvironmentType >();
    
    // Boundaries
    [HideInInspector]
    public Vector3         m_Left;
    [HideInInspector]
    public Vector3         m_Right;
    [HideInInspector]
    public Vector3         m_Top;
    [HideInInspector]
    public Vector3         m_Bottom;
	
    private void Awake() {
        cMasterManager.GetInstance().m_EnvironmentManager = this;
        transform.position = Vector3.zero;

        UpdateAvailableEnvironments();
    }

    /// <summary>
    /// Limits lie outside the visible area: 20% beyond the left, right and top edges and 30% below
    /// the bottom. With a width of 1000, left is x = -200 and right is x = 1200. A ray that misses
    /// gives Vector3.zero.
    /// </summary>
    private void OnEnable() {
        // Calculate boundaries
        Vector2 left = new Vector2( Screen.width - ( Screen.width * 1.2f ), Screen.height * 0.5f );
        Vector2 right = new Vector2( Screen.width * 1.2f, Screen.height * 0.5f );
        Vector2 top = new Vector2( Screen.width * 0.5f, Screen.height * 1.2f );
        Vector2 bottom = new Vector2( Screen.width * 0.5f, Screen.height - ( Screen.height * 1.3f ) );

        m_Left = GetWorldPosition( left );
        m_Right = GetWorldPosition( right );
        m_Top = GetWorldPosition( top );
        m_Bottom = GetWorldPosition( bottom );
    }

    /// <summary>
    /// A forced environment is used once and then cleared. Otherwise a draw that matches the
    /// previous type is replaced by a second draw.
    /// </summary>
    public void Restart() {
        // first we select the next environment
        if( m_ForcedNextEnvironment != eEnvironmentType.ENVIRONMENT_COUNT ) {
            m_CurrentEnvironmentIndex = (int)m_ForcedNextEnvironment;
            m_ForcedNextEnvironment = eEnvironmentType.ENVIRONMENT_COUNT;
        } else {
            m_CurrentEnvironmentIndex = (int)m_AvailableEnvironments.GetNext();
            if( m_CurrentEnvironmentIndex == (int)m_PreviousEnvironment ) {
                // we can only show this environment type twice in a row so quickly grab another
                m_CurrentEnvironmentIndex = (int)m_AvailableEnvironments.GetNext();
            }
        }

        // then we check if it is still the same environment and wether we should just reset the current one or start a new one elsewhere.
        if( m_CurrentEnvironmentIndex != (int)m_PreviousEnvironment ) {
            // A different type destroys the old instance, so the instantiate step below builds the
            // new one.
            if( m_CurrentEnvironment != null ) {
                Destroy( m_CurrentEnvironment.gameObject );
                m_CurrentEnvironment = null;
            }
            m_PreviousEnvironment = (eEnvironmentType)m_CurrentEnvironmentIndex;
        } else if( m_CurrentEnvironment != null ) {
            m_CurrentEnvironment.Restart();
        }

        // finally instantiate the environment.
        if( m_CurrentEnvironment == null ) {
            // The instance is created inactive and parented with worldPositionStays false, so it
            // takes this object's local space. Spawn then starts it.
            GameObject newObject = Instantiate( m_Environments[ m_CurrentEnvironmentIndex ] );
            newObject.SetActive( false );
            newObject.transform.SetParent( transform, false );
            m_CurrentEnvironment = newObject.GetComponent<cEnvironment>();
        }

        m_CurrentEnvironment.Spawn();
    }

    public cEnvironment GetCurrentEnvironment() {
        return m_CurrentEnvironment;
    }

    /// <summary>
    /// Sums absolute extents: From (-5,-3) and To (5,3) give (10,6).
    /// </summary>
    public Vector2 GetDimensions() {
        return new Vector2( Mathf.Abs( m_From.x ) + Mathf.Abs( m_To.x ), Mathf.Abs( m_From.y ) + Mathf.Abs( m_To.y ) );
    }

    public Vector2 GetScreenPosition( Vector3 WorldPosition ) {
        return m_CollisionCamera.WorldToScreenPoint( WorldPosition );
    }

    /// <summary>
    /// Only colliders in the layer mask, up to 100 units away, are hit.
    /// </summary>
    public Vector3 GetWorldPosition( Vector2 ScreenPosition ) {
        RaycastHit HitInfo;
        Ray TouchRay = m_CollisionCamera.ScreenPointToRay( ScreenPosition );

        if( Physics.Raycast( TouchRay, out HitInfo, 100.0f, ( 1 << 8 ) ) ) {
            return HitInfo.point;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Divides by the tangent of the camera pitch: at 45° a Y offset of 2 gives a Z offset of -2.
    /// </summary>
    public float GetZOffsetFromYOffset( float fYOffset ) {
        return -fYOffset / Mathf.Tan( m_Camera.transform.localEulerAngles.x * Mathf.Deg2Rad );
    }

    /// <summary>
    /// The check treats ground positions as lying in XZ. A point exactly on a limit counts as off
    /// screen.
    /// </summary>
    public bool IsOffScreen( Vector3 Position ) {
        if( Position.x <= m_Left.x || Position.x >= m_Right.x || Position.z >= m_Top.z || Position.z <= m_Bottom.z ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the bag from save data on every call. With m_ForceUnlockAllEnvironments set, every
    /// type is added.
    /// </summary>
    public void UpdateAvailableEnvironments( eEnvironmentType forcedEnvironment = eEnvironmentType.ENVIRONMENT_COUNT ) {
        m_AvailableEnvironments.Clear();
        cSaveDataComponent_Player.cSaveDataPlayer saveData = cSaveDataComponent_Player.GetInstance().GetSaveData();

        for( eEnvironmentType env = 0; env < eEnvironmentType.ENVIRONMENT_COUNT; env++ ) {
            if( saveData.GetEnvironmentUnlocked( (int)env ) || m_ForceUnlockAllEnvironments ) {
                m_AvailableEnvironments.Add( env );
            }
        }

        if( forcedEnvironment != eEnvironmentType.ENVIRONMENT_COUNT ) {
            m_ForcedNextEnvironment = forcedEnvironment;
        }
    }

	/// <summary>
	/// Does nothing until Restart has created an environment.
	/// </summary>
	public void OnGameStart()
	{
		if( m_CurrentEnvironment != null )
		{
			m_CurrentEnvironment.OnGameStart();
		}
	}
}
