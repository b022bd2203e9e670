using UnityEngine;

/// <summary>
/// What pulls stars and coins towards itself: the player's controller or the current clamburglar.
/// </summary>
public interface ICoinMagnet
{
	float GetMagnetRadius();
	Vector3 GetMagnetPosition();
	float GetMagnetStrength();
	bool IsPlayer();
}
