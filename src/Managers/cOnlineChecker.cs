using System.Collections;
using UnityEngine;

/// <summary>
/// Checks for a connection by requesting m_CheckURL.
/// </summary>
public class cOnlineChecker : MonoBehaviour
{
	// The address to check, set in the scene.
	public string m_CheckURL = "";

	private bool m_bLastCheckFailed = false;

	void Awake()
	{
		cMasterManager.GetInstance().m_OnlineChecker = this;
	}

	public void RequestNewCheck()
	{
		StartCoroutine( Check() );
	}

	/// <summary>
	/// False only once a check has failed: true before any check and after a success.
	/// </summary>
	public bool isInternetPossiblyAvailable()
	{
		return !m_bLastCheckFailed;
	}

	private IEnumerator Check()
	{
		WWW request = new WWW( m_CheckURL );
		yield return request;

		m_bLastCheckFailed = !string.IsNullOrEmpty( request.error );
	}
}
