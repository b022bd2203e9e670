/// <summary>
/// Names the 3D objects shown on UI pages that report to the free gift manager when collected.
/// </summary>
public class cUI_3D_Object
{
	public enum eType
	{
		GIFT_BOX_COIN,
		LLAMA_POD_COIN,
	}
}
