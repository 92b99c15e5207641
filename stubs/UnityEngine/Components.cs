// Stand-in for Unity (UnityEngine), not Unity's own code: the components and assets that the project calls.
// A renderer is not rebuilt: these only keep what the start's `screen` command prints.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public TransparencySortMode transparencySortMode { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindWithTag("MainCamera");
				return g == null ? null : g.Get<Camera>();
			}
		}
	}

	public enum TransparencySortMode
	{
		Orthographic
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public float intensity { get; set; } = 1f;
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	// the renderer's own material, white and never null: one given to it (a font's, say) is copied at first use, as Unity does
	public class MeshRenderer : Component
	{
		Material own;
		Material given;

		public Material material
		{
			get { return own ?? (own = new Material(given)); }
			set { given = value; own = null; }
		}

		// the material it draws with
		internal Material drawn
		{
			get { return own ?? given ?? material; }
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }

		// no renderer here to light the mesh
		public void RecalculateNormals()
		{
		}
	}

	public class Material : Object
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; }

		// a copy of source, or a white material
		internal Material(Material source = null)
		{
			if (source != null)
			{
				color = source.color;
				mainTexture = source.mainTexture;
				shader = source.shader;
			}
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader here, where Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	// one material a font, shared by every text that uses it
	public class Font : Object
	{
		public Material material { get; } = new Material();
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; }
	}

	public class AudioClip : Object
	{
	}

	// plays its clip while its object is active, as a source that plays on awake does
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
