using UnityEngine;

/// <summary>
/// Names given to the high score table's preset and non-player scores.
/// </summary>
public class cScoringManager : MonoBehaviour
{
	public string[] m_VelroRoNames = new string[] { "VEL", "ROR", "OLL", "AMA", "SPT", "CHK", "BRS", "HIP", "BKE", "RLR" };

	void Awake()
	{
		cMasterManager.GetInstance().m_ScoringManager = this;
	}
}
