/*
 * Bomb pickup that flies across the screen like other pickups and, once touched by the player or
 * the player's shots, explodes and kills non-boss enemies it touches. Exploding reuses the base
 * timer: the timer is reset and the travel time becomes the explosion curve's length. The same
 * "percent travelled reaches 1" check that ends the crossing therefore also ends the explosion.
 */
using UnityEngine;

public class cBombPickup : cPickup
{
    public GameObject m_Box;
    public GameObject m_Explosion;
    public AnimationCurve m_ExplosionScale;
    public Vector2 m_PositionRange;
    public Vector2 m_TimeRange;

    private enum eState
    {
        STATE_FLYING,
        STATE_EXPLODING
    };

    private eState m_State;

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        float fPercentTravelled = m_fTimer / m_fTravelTime;

        // Deactivates in both states: when flying this means the crossing is over, and when
        // exploding it means the explosion curve has finished.
        if (fPercentTravelled >= 1.0f)
        {
            this.gameObject.SetActive(false);
        }

        if (m_State == cBombPickup.eState.STATE_EXPLODING)
        {
            // The timer is clamped to the curve's last key time, so the scale holds the curve's
            // final value on the last frame.
            float fScale = m_ExplosionScale.Evaluate(m_fTimer);
            m_Explosion.transform.localScale = new Vector3(fScale, fScale, fScale);
        }
        else
        {
            // Only the flying state moves and spins the bomb; during the explosion it stays where
            // it was hit.
            this.gameObject.transform.localPosition = Vector3.Lerp(m_From, m_To, fPercentTravelled);

            if (m_ObjectRotation != 0)
            {
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + ((Time.deltaTime * 360) / m_ObjectRotation), 0);
            }
        }
    }

    // OnTriggerEnter is called when the Collider other enters the trigger.
    void OnTriggerEnter(Collider other)
    {

        // While exploding, only enemies are affected; a player touch does nothing more.
        if (m_State == cBombPickup.eState.STATE_EXPLODING)
        {
            if (other.gameObject.CompareTag("Enemy")
             || other.gameObject.CompareTag("EnemyClamburglar"))
            {
                this.Apply(other.gameObject);
            }
        }
        else
        {
            // While flying, any of these contacts sets off the explosion.
            if (other.gameObject.CompareTag("Player")
             || other.gameObject.CompareTag("PlayerProjectile")
             || other.gameObject.CompareTag("PlayerBomb")
             || other.gameObject.CompareTag("PlayerPopsicle"))
            {
                SetState(eState.STATE_EXPLODING);
            }
        }
    }

    public override void Spawn()
    {
        //get the y position to spawn at
        float y = Random.Range(m_PositionRange.x, m_PositionRange.y);

        // get the time it takes to travel from left to right
        float travelTime = Random.Range(m_TimeRange.x, m_TimeRange.y);

        // convert this into a percentage of the screen space and then get the world space of it
        Vector2 from = new Vector2(Screen.width - Screen.width * 1.1f, y * Screen.height);
        Vector2 to = new Vector2(Screen.width * 1.1f, y * Screen.height);

        Spawn(from, to, travelTime);
        SetState(eState.STATE_FLYING);
    }

    public override void Apply(GameObject gameObject)
    {
        // The enemy component may sit on a parent of the collider that was hit. Bosses are left
        // untouched.
        cEnemyBehaviour enemy = gameObject.GetComponentInParent<cEnemyBehaviour>();
        if (enemy != null)
        {
            if (!enemy.IsBossBehaviour())
            {
                enemy.Kill();
            }
        }
    }

    private void SetState(eState State)
    {
        m_State = State;

        switch (m_State)
        {
            case cBombPickup.eState.STATE_FLYING:
                {
                    m_Box.SetActive(true);
                    m_Explosion.SetActive(false);
                }
                break;

            case cBombPickup.eState.STATE_EXPLODING:
                {
                    m_Box.SetActive(false);
                    m_Explosion.SetActive(true);
                    m_Explosion.transform.localScale = Vector3.one;
                    // Resetting the timer restarts the explosion curve from its first key.
                    m_fTimer = 0;

                    // The explosion curve needs at least one key; its last key time becomes the
                    // explosion's duration.
                    m_fTravelTime = m_ExplosionScale.keys[m_ExplosionScale.length-1].time;

                    cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.BOSS_DESTROYED, null);
                }
                break;
        }
    }
}
