// Stand-in for UnityEngine's rendering and physics components (Camera, Renderer, Material, Shader, Texture2D, Mesh, Colliders, Rigidbody, Physics): they keep the state the game sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB4 = 31, ETC_RGB4 = 34 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { this.format = format; }
		/// <summary>Keeps the bytes; the size is read from a PNG header when there is one.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			encoded = data;
			// Unity decodes PNG or JPG and takes the image's size; here only a PNG header's size
			// (big-endian, bytes 16 to 23) is read, a JPG keeps the old size, and the pixels are
			// reset, not decoded.
			if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			pixels = new Color[Math.Max(1, width * height)];
			return true;
		}
		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
		internal byte[] encoded;
		/// <summary>
		/// x and y form one flat index clamped to the array, so an x past the width reads the next
		/// row; Unity clamps or repeats each by the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y * width + x, 0, pixels.Length - 1)]; }
		public void SetPixel(int x, int y, Color c) { pixels[Mathf.Clamp(y * width + x, 0, pixels.Length - 1)] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }
		/// <summary>
		/// Unity copies from the active render target; this stub copies nothing and only drops the
		/// bytes LoadImage kept.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { encoded = null; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
		/// <summary>A minimal but valid PNG of the texture's size (the pixels are not kept by the stand-in).</summary>
		public byte[] EncodeToPNG() { return encoded ?? PngWriter.Blank(Math.Max(1, width), Math.Max(1, height)); }
		/// <summary>
		/// Gives PNG bytes, not a JPEG as Unity does.
		/// </summary>
		public byte[] EncodeToJPG() { return EncodeToPNG(); }
		public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
		/// <summary>
		/// Unity's is white; here each call makes a new 4x4 texture of default (zero) colours, as
		/// blackTexture does.
		/// </summary>
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}

	static class PngWriter
	{
		public static byte[] Blank(int w, int h)
		{
			var raw = new MemoryStream();
			for (int y = 0; y < h; y++) { raw.WriteByte(0); raw.Write(new byte[w * 4], 0, w * 4); }
			var z = new MemoryStream();
			using (var ds = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(ds);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4]; Put(len, 0, data.Length); s.Write(len, 0, 4);
			var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(td, 0, td.Length);
			uint crc = 0xffffffff;
			foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
			var c = new byte[4]; Put(c, 0, (int)(crc ^ 0xffffffff)); s.Write(c, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public bool Create() { return true; }
		public void Release() { }
		public static RenderTexture GetTemporary(int w, int h, int d = 0) { return new RenderTexture(w, h, d); }
		public static void ReleaseTemporary(RenderTexture t) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null: Unity returns null for an unknown name, while this stub makes a shader for
		/// any name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
		public int renderQueue = 2000;
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = -1;
		public string[] shaderKeywords = new string[0];
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; foreach (var p in source.props) props[p.Key] = p.Value; name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string n, T d) { object v; return props.TryGetValue(n, out v) && v is T ? (T)v : d; }
		public bool HasProperty(string n) { return true; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetFloat(string n, float f) { props[n] = f; }
		/// <summary>
		/// Kept under the id's decimal text, so GetFloat by name does not see it, unlike Unity,
		/// where id and name address one property.
		/// </summary>
		public void SetFloat(int id, float f) { props[id.ToString()] = f; }
		public int GetInt(string n) { return Get(n, 0); }
		public void SetInt(string n, int i) { props[n] = i; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public void SetMatrix(string n, Matrix4x4 m) { props[n] = m; }
		public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_offset", Vector2.zero); }
		public void SetTextureOffset(string n, Vector2 v) { props[n + "_ST_offset"] = v; }
		public Vector2 GetTextureScale(string n) { return Get(n + "_ST_scale", Vector2.one); }
		public void SetTextureScale(string n, Vector2 v) { props[n + "_ST_scale"] = v; }
		public void EnableKeyword(string k) { } public void DisableKeyword(string k) { }
		public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.props) props[p.Key] = p.Value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		public void RecalculateNormals() { } public void RecalculateBounds() { } public void MarkDynamic() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		Material[] instanced;
		public Material material
		{
			// Unity gives each renderer its own copy here; this stub returns the shared material
			// itself, so edits reach every user of it.
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null) { name = name }; return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { if (instanced == null) instanced = sharedMaterials.Length > 0 ? sharedMaterials : new[] { material }; return instanced; } set { instanced = value; sharedMaterials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder; public string sortingLayerName = "Default";
		public bool receiveShadows, castShadows;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public Transform[] bones = new Transform[0]; }
	public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public void SetVertexCount(int n) { } public int positionCount; }
	public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } } }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public static Camera main { get { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth, aspect = 4f / 3f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;
		public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
		public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
		public void Render() { }
		public void ResetProjectionMatrix() { }
		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeightAt(v.z), hw = hh * aspect;
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z));
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = transform.InverseTransformPoint(w); float hh = HalfHeightAt(orthographic ? 1f : Math.Max(l.z, 1e-5f)), hw = hh * aspect;
			return new Vector3(l.x / (2f * hw) + 0.5f, l.y / (2f * hh) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s) { Vector3 o = orthographic ? ScreenToWorldPoint(new Vector3(s.x, s.y, 0)) : transform.position; Vector3 f = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)); return new Ray(o, orthographic ? transform.forward : f - o); }
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
	}

	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Taken from position and lossyScale; collider centre, size and radius play no part,
		/// unlike Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>
		/// Always misses, unlike Unity, which tests the ray against this collider.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
	}
	public class BoxCollider : Collider { public Vector3 center = Vector3.zero, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center = Vector3.zero; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; }
	public class MeshCollider : Collider { public Mesh sharedMesh; }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	/// <summary>Keeps velocity and moves the transform by it each frame.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once rather than in Unity's physics step, and Acceleration is
		/// divided by mass, which Unity's Acceleration ignores.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? f / (mode == ForceMode.Impulse ? mass : 1f) : f * Time.deltaTime / mass; }
		public void AddTorque(Vector3 t) { angularVelocity += t * Time.deltaTime / mass; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		/// <summary>
		/// Unity's step also applies gravity and drag; this one moves by velocity alone.
		/// </summary>
		internal void Step() { if (!isKinematic) transform.position += velocity * Time.deltaTime; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Vector2 textureCoord;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	/// <summary>Rays hit the box colliders of active objects, by their world bounds.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance); }
		/// <summary>
		/// Unlike Unity, -1 includes the Ignore Raycast layer, hits come sorted nearest first, and
		/// a ray starting inside the bounds hits at distance 0.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Bounds b = c.bounds; float tmin = 0f, tmax = maxDistance; bool ok = true;
				for (int i = 0; i < 3 && ok; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) ok = false; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d; if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2); if (tmin > tmax) ok = false;
				}
				if (!ok) continue;
				Vector3 p = ray.GetPoint(tmin), size = b.size;
				hits.Add(new RaycastHit { collider = c, distance = tmin, point = p, textureCoord = new Vector2(size.x == 0 ? 0 : (p.x - b.min.x) / size.x, size.y == 0 ? 0 : (p.y - b.min.y) / size.y) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}
}
