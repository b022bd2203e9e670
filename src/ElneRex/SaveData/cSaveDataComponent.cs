using UnityEngine;

namespace ElneRex.SaveData
{
	/// <summary>
	/// A component whose save data cSaveDataManager writes and reads back.
	/// </summary>
	public abstract class cSaveDataComponent : MonoBehaviour
	{
		protected cSaveData m_SaveData;

		public abstract void ObjectToSaveData( object obj );

		/// <summary>
		/// The data as the manager sees it (the derived classes' GetSaveData returns it typed).
		/// </summary>
		public cSaveData GetBaseSaveData()
		{
			return m_SaveData;
		}
	}
}
