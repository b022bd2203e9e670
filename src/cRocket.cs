using UnityEngine;

/* cRocket: Attached to the BACK of the rocket to get physical model spinning */
public class cRocket : MonoBehaviour {

    private Vector3 m_RequiredRocketAngle;
    private Vector3 m_PreviousPosition;
    private Vector3 m_DefaultRocketAngle;

    public Vector2 m_SpeedForMaxBank = new Vector2(18.0f, 18.0f);
    public float m_MaxRocketAngle = 20.0f;
    public float m_RocketAngleLag = 15.0f;
    public float m_RocketBackwardsThreshold = 12.0f;
	
    void Awake()
    {
        m_PreviousPosition = transform.position;
        m_DefaultRocketAngle = transform.localEulerAngles;
    }

    void OnEnable()
    {
        m_PreviousPosition = transform.position;
        transform.localEulerAngles = m_DefaultRocketAngle;
    }

    /// <summary>
    /// Banks and flips the model from its world velocity, measured as position change per frame.
    /// </summary>
    void Update()
    {
        // A zero delta time, as when paused, would divide by zero in the speed estimate.
        if (Time.deltaTime != 0.0f)
        {
            /* Set Rocket Angle based on speed of rocket */
            SetSpeed((transform.position - m_PreviousPosition) / Time.deltaTime);
            
            /* Rocket Angle */
            float fSmoothLocalEulerAnglesX = Mathf.LerpAngle(transform.localEulerAngles.x, m_RequiredRocketAngle.x, Time.deltaTime * m_RocketAngleLag);

            /* Rocket Angle */
            float fSmoothLocalEulerAnglesY = Mathf.LerpAngle(transform.localEulerAngles.y, m_RequiredRocketAngle.y, Time.deltaTime * m_RocketAngleLag);

            /* Set Rocket Angle */
            Vector3 smoothAngle = new Vector3(fSmoothLocalEulerAnglesX, fSmoothLocalEulerAnglesY, m_DefaultRocketAngle.z);
            // Z stays at the rest value; only X bank and Y flip are driven.
            transform.localEulerAngles = smoothAngle;
            
            // Stored after the move so next frame's speed covers exactly one frame.
            m_PreviousPosition = transform.position;
        }
    }

    private void SetSpeed(Vector3 Speed)
    {
        // Clamp the speed
        Speed.x = Mathf.Clamp(Speed.x, -m_SpeedForMaxBank.x, m_SpeedForMaxBank.x);
        Speed.z = Mathf.Clamp(Speed.z, -m_SpeedForMaxBank.y, m_SpeedForMaxBank.y);

        // Maps clamped sideways speed to -1..1, e.g. x = 9 of 18 gives -0.5 and a bank of -10
        // degrees at the default max of 20.
        float fBankIndex = -Speed.x / m_SpeedForMaxBank.x;

        /* If Moving Forward, */
        if (Speed.z >= -m_RocketBackwardsThreshold || cMasterManager.GetInstance().m_GameManager.GetState() != cGameManager.eState.PLAYING)
        {
            m_RequiredRocketAngle.x = fBankIndex * m_MaxRocketAngle;
            m_RequiredRocketAngle.y = m_DefaultRocketAngle.y;
        }
        /* Moving backwards, FLIP! */
        else
        {
            m_RequiredRocketAngle.x = -fBankIndex * m_MaxRocketAngle;
            // A 180 degree yaw turn faces the model along its backwards travel; the bank changes
            // sign, so the model still leans the same way.
            m_RequiredRocketAngle.y = m_DefaultRocketAngle.y - 180.0f;
        }
    }
}
