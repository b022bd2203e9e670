using UnityEngine;

/// <summary>
/// Keeps the last screenshot taken, which the screenshot screen shows.
/// </summary>
public class cScreenShotManager : MonoBehaviour
{
	public Texture2D m_CurrentScreenShot;

	void Awake()
	{
		cMasterManager.GetInstance().m_ScreenShotManager = this;
	}
}
