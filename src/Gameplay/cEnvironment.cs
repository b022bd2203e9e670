using UnityEngine;

/// <summary>
/// The root of an environment instance, brought up and restarted by cEnvironmentManager.
/// </summary>
public class cEnvironment : MonoBehaviour
{
    public string m_GameStartTrigger = "GameStart";

    public void Spawn()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Switched off so that the Spawn that follows brings it up from its start.
    /// </summary>
    public void Restart()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays its game-start animation, if it has an animator.
    /// </summary>
    public void OnGameStart()
    {
        Animator animator = GetComponentInChildren<Animator>();

        if (animator != null)
        {
            animator.SetTrigger(m_GameStartTrigger);
        }
    }
}
