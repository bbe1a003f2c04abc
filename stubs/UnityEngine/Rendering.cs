// Stands in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, sprites, particles and audio.
// Nothing is drawn and nothing sounds: each keeps the state the game reads back; any asset name is accepted.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Each renderer gets its own material on first use (renderer.material), as in Unity.
		[NonSerialized] Material m_Material;

		public bool enabled { get; set; } = true;

		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}

		// Nothing is drawn, so the mesh has no size: the bounds are empty, at the object's position.
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	// Nothing is drawn: the line's points are not kept.
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; }

		// Nothing is drawn: the colours and texture offsets set by name are not kept.
		public void SetColor(string name, Color color) { }
		public void SetTextureOffset(string name, Vector2 offset) { }
	}

	public class Shader : Object
	{
		// Any shader name is accepted.
		public static Shader Find(string name)
		{
			// Every name gets a shader here; Unity gives null for a name it cannot find.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() : this(8, 8, TextureFormat.RGB24, false) { }

		/// <summary>
		/// The format and mipmap arguments are ignored here; Unity keeps them on the texture.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }

		// A blank image of the texture's size, as a PNG file.
		public byte[] EncodeToPNG()
		{
			var data = new System.IO.MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(data, System.IO.Compression.CompressionLevel.Fastest, true))
				for (int y = 0; y < h; y++) z.Write(new byte[1 + 3 * w], 0, 1 + 3 * w);
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, w);
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
			header[8] = 8; header[9] = 2;
			PngChunk(png, "IHDR", header);
			PngChunk(png, "IDAT", data.ToArray());
			PngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PngChunk(System.IO.Stream png, string type, byte[] body)
		{
			var chunk = new byte[8 + body.Length];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(chunk, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			body.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < chunk.Length; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			png.Write(chunk, 0, chunk.Length);
			var tail = new byte[4];
			System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc);
			png.Write(tail, 0, 4);
		}

		// Takes the size from a PNG's header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is read here; Unity's LoadImage also takes JPG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			w = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			h = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}

		Color[] pixels;

		// The pixels, black until set (blank again when the size changes).
		Color[] Pixels
		{
			get
			{
				if (pixels == null || pixels.Length != w * h) pixels = new Color[w * h];
				return pixels;
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			Pixels[y * w + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			return Pixels[y * w + x];
		}

		// Nothing is drawn: there is no copy on a graphics card to update.
		public void Apply() { }

		// Lays the textures out side by side, as far as maximumAtlasSize allows per row; returns their rectangles in UV
		// space (0..1) and gives this texture the atlas size.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			Rect[] px = new Rect[textures.Length];
			int x = 0, y = 0, rowHeight = 0, aw = 0;
			for (int i = 0; i < textures.Length; i++)
			{
				int tw = textures[i].width, th = textures[i].height;
				// Textures are never shrunk here when the atlas would pass maximumAtlasSize; Unity
				// shrinks them to fit.
				if (x > 0 && x + tw > maximumAtlasSize) { x = 0; y += rowHeight + padding; rowHeight = 0; }
				px[i] = new Rect(x, y, tw, th);
				x += tw + padding;
				aw = Math.Max(aw, x - padding);
				rowHeight = Math.Max(rowHeight, th);
			}
			w = Math.Max(1, aw);
			h = Math.Max(1, y + rowHeight);
			for (int i = 0; i < px.Length; i++)
				px[i] = new Rect(px[i].x / w, px[i].y / h, px[i].width / w, px[i].height / h);
			return px;
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
	}

	// Nothing is drawn: a sprite keeps none of its texture.
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite();
		}
	}

	// Plays from Play until Stop.
	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class AudioClip : Object
	{
	}

	// Plays from Play until Stop.
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
