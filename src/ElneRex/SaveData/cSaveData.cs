namespace ElneRex.SaveData
{
	/// <summary>
	/// Base of the data a cSaveDataComponent keeps; derived classes are written with XmlSerializer.
	/// </summary>
	[System.Serializable]
	public class cSaveData
	{
	}
}
