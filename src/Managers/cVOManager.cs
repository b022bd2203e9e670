using UnityEngine;

/// <summary>
/// Plays the llama's voice-over lines, each only by chance so that they do not repeat every time.
/// </summary>
public class cVOManager : MonoBehaviour
{
	public enum eLlamaVOType
	{
		COLLECT_POWERUP,
		WEAPON_EQUIP,
	}

	void Awake()
	{
		cMasterManager.GetInstance().m_VOManager = this;
	}

	/// <summary>
	/// fChance is 0 to 1: the chance that the line plays.
	/// </summary>
	public void PlayLlamaVO( eLlamaVOType type, float fChance )
	{
		if( Random.value < fChance )
		{
			cAudioManager.eSound sound = ( type == eLlamaVOType.COLLECT_POWERUP ) ? cAudioManager.eSound.VO_LLAMA_POWERUP_EQUIP : cAudioManager.eSound.VO_LLAMA_WEAPON_EQUIP;
			cAudioManager.GetInstance().TryPlaySound( sound, null, false );
		}
	}
}
