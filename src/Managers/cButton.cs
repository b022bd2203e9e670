/// <summary>
/// Names the buttons whose press a screen handles itself (cWeaponStoreScreen.ButtonPressed).
/// </summary>
public class cButton
{
	public enum eButton
	{
		WEAPON_STORE_LEFT,
		WEAPON_STORE_RIGHT,
	}
}
