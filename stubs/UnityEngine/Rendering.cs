// Stand-in for the Unity engine's rendering types: Material, Renderer, Sprite, Texture2D (nothing is drawn).
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn or sent to a GPU: textures keep their pixels in memory at four bytes each,
	/// whatever the format, and materials hold only a colour and named floats.
	/// </summary>
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		BGRA32 = 14,
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Color color = Color.white;

		// Host-side: a material made without a shader asset.
		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		public void SetFloat(string name, float value) { m_Floats[name] = value; }

		public float GetFloat(string name)
		{
			float v;
			return m_Floats.TryGetValue(name, out v) ? v : 0f;
		}
	}

	public class Renderer : Component
	{
		Material m_Material;
		bool m_Instanced;

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; m_Instanced = false; }
		}

		// The renderer's own copy, made on first access as the engine does.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					if (m_Material != null)
						m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
					else
						m_Material = new Material();
					m_Instanced = true;
				}
				return m_Material;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		// RGBA bytes, row 0 at the bottom as in the engine.
		byte[] m_Pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// mipChain is ignored and no mip levels are kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
			m_Pixels = new byte[width * height * 4];
		}

		// The screen is blank here: the area read comes back opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for (int y = destY; y < destY + h && y < height; y++)
			{
				for (int x = destX; x < destX + w && x < width; x++)
				{
					if (x < 0 || y < 0)
						continue;
					int i = (y * width + x) * 4;
					m_Pixels[i] = 0;
					m_Pixels[i + 1] = 0;
					m_Pixels[i + 2] = 0;
					m_Pixels[i + 3] = 255;
				}
			}
		}

		/// <summary>
		/// The body is empty: in Unity, Apply uploads the changed pixels to the GPU, which has no
		/// counterpart here.
		/// </summary>
		public void Apply()
		{
		}

		// A PNG of the texture: 8-bit RGB for RGB24, else 8-bit RGBA.
		public byte[] EncodeToPNG()
		{
			bool rgb = format == TextureFormat.RGB24;
			int channels = rgb ? 3 : 4;
			byte[] raw = new byte[height * (1 + width * channels)];
			int o = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				raw[o++] = 0;
				for (int x = 0; x < width; x++)
				{
					int i = (y * width + x) * 4;
					for (int c = 0; c < channels; c++)
						raw[o++] = m_Pixels[i + c];
				}
			}

			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78);
			z.WriteByte(0x9C);
			using (DeflateStream deflate = new DeflateStream(z, CompressionLevel.Optimal, true))
				deflate.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (byte v in raw)
			{
				a = (a + v) % 65521;
				b = (b + a) % 65521;
			}
			WriteUInt(z, (b << 16) | a);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			MemoryStream ihdr = new MemoryStream();
			WriteUInt(ihdr, (uint)width);
			WriteUInt(ihdr, (uint)height);
			ihdr.Write(new byte[] { 8, (byte)(rgb ? 2 : 6), 0, 0, 0 }, 0, 5);
			WriteChunk(png, "IHDR", ihdr.ToArray());
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteUInt(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24));
			s.WriteByte((byte)(v >> 16));
			s.WriteByte((byte)(v >> 8));
			s.WriteByte((byte)v);
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
			WriteUInt(s, (uint)data.Length);
			s.Write(head, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			crc = Crc(crc, head);
			crc = Crc(crc, data);
			WriteUInt(s, crc ^ 0xFFFFFFFF);
		}

		static uint Crc(uint crc, byte[] data)
		{
			foreach (byte v in data)
			{
				crc ^= v;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		/// <summary>
		/// pivot and pixelsPerUnit are dropped, though Unity's Sprite keeps both as its pivot and
		/// pixelsPerUnit.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}
}
