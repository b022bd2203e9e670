// Stand-in for Unity UI's Image component (UnityEngine.UI): keeps what is set on it, draws nothing.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		Sprite m_OverrideSprite;
		Material m_Material;

		public Sprite sprite;
		public Color color = Color.white;

		// Reads back the override, or the own sprite while there is none.
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
			set { m_OverrideSprite = value; }
		}

		// Never null, as the engine hands out the default UI material.
		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
	}
}
