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

	/// <summary>
	/// Reads the whole screen into m_CurrentScreenShot at the end of this frame, once it is rendered.
	/// </summary>
	public void TakeScreenShot()
	{
		StartCoroutine( ReadScreen() );
	}

	System.Collections.IEnumerator ReadScreen()
	{
		yield return new WaitForEndOfFrame();

		m_CurrentScreenShot = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		m_CurrentScreenShot.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
		m_CurrentScreenShot.Apply();
	}
}
