/// <summary>
/// Names the collision layers.
/// </summary>
public class cPhysicsManager
{
	public enum eCollisionLayers
	{
		UI = 5,
	}
}
