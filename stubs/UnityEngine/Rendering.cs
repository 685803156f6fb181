// Stand-in for the Unity engine (UnityEngine): renderers, materials, sprites, textures, fonts and
// cameras. Nothing is drawn: each object keeps what is set on it. An orthographic camera really
// maps between screen and world points.
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find; this stub always returns a new
		/// Shader with that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; shader = source.shader; mainTexture = source.mainTexture; name = source.name; }
		/// <summary>
		/// The property name is ignored: every property reads and writes the one color field,
		/// unlike Unity's per-property values.
		/// </summary>
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
	}

	public class Texture : Object
	{
		public int width = 0, height = 0;
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
	}

	public class Font : Object { }

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		/// <summary>
		/// Only one material is held; extra entries in an assigned array are dropped, unlike Unity.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 p) { positions[index] = p; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float depth;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return EngineLoop.SceneObjects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		float UnitsPerPixel(float distance)
		{
			if (orthographic) return 2f * orthographicSize / pixelHeight;
			// Camera rotation is ignored in both directions. A perspective camera is treated as a
			// flat scale at the given depth, not a true projection as in Unity.
			return 2f * distance * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2f) / pixelHeight;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel(p.z);
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * u, c.y + (p.y - pixelHeight / 2f) * u, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel(p.z - c.z);
			return new Vector3((p.x - c.x) / u + pixelWidth / 2f, (p.y - c.y) / u + pixelHeight / 2f, p.z - c.z);
		}
		public void Render() { }
	}
}
