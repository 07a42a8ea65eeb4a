// Stand-in for the Unity engine: assets and asset loading, and the rendering, audio and physics components the
// scripts hold. No art is shipped: where no asset file exists, loading hands back a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(byte[] data) { this.data = data; }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}
		/// <summary>
		/// Coordinates outside the texture are always clamped in this stub, whatever wrapMode says;
		/// Unity clamps or repeats them according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>The block of blockWidth x blockHeight pixels from (x, y), row by row from the bottom.</summary>
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void Apply() { }
		/// <summary>
		/// Nothing is decoded in this stub: any non-empty data answers true and the size and pixels
		/// stay as they were, while Unity decodes PNG or JPG data, resizes the texture to the image
		/// and answers false for data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
	}

	public class Shader : Object
	{
		internal Shader() { }
		/// <summary>
		/// A shader of any name is found in this stub, as a new object on each call; Unity's
		/// Shader.Find gives null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public int renderQueue = 3000;
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; mainTexture = source.mainTexture; color = source.color; renderQueue = source.renderQueue;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
			name = source.name;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string prop, Color c) { props[prop] = c; }
		public Color GetColor(string prop) { return props.TryGetValue(prop, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string prop, float f) { props[prop] = f; }
		public float GetFloat(string prop) { return props.TryGetValue(prop, out object v) ? (float)v : 0f; }
		public void SetTexture(string prop, Texture t) { props[prop] = t; if (prop == "_MainTex") mainTexture = t; }
		public Texture GetTexture(string prop) { return prop == "_MainTex" ? mainTexture : props.TryGetValue(prop, out object v) ? v as Texture : null; }
		/// <summary>
		/// Every property answers true here, unlike Unity, which checks the material's shader.
		/// </summary>
		public bool HasProperty(string prop) { return true; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class Sprite : Object { }
	public class Font : Object { public Material material; }
	public class AudioClip : Object { public float length; }
	public class AnimationClip : Object { public float length; public WrapMode wrapMode; }
	public class Flare : Object { }
	public class PhysicMaterial : Object { }

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public int sortingOrder;
		/// <summary>
		/// material and sharedMaterial are one and the same object in this stub; in Unity, reading
		/// material makes a copy of the shared material for this renderer only.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material(Shader.Find("Default"))); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { mat = value; } }
		/// <summary>
		/// Only the first material is kept: a renderer here holds one, where Unity keeps the whole
		/// array.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { mat = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public float characterSize = 1f;
		public int fontSize;
		public Font font;
	}

	public class GUIText : Behaviour { public string text = string.Empty; public Color color = Color.white; }

	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; public float range = 10f; }

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, normalizedTime, weight, length;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
	}

	/// <summary>The legacy animation player. No clips are shipped: an animation plays for its clip's length, or for
	/// BlankLength seconds when it has no clip, and a looping one plays until stopped.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public const float BlankLength = Time.FrameStep;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		string playing;
		float endTime = -1f;
		bool looping;
		public bool isPlaying { get { return playing != null && (looping || Time.time < endTime); } }
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
		public AnimationState this[string name]
		{
			get { if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name }; return s; }
		}
		public bool Play() { return Play(clip != null ? clip.name : string.Empty); }
		public bool Play(string name)
		{
			AnimationClip c = states.TryGetValue(name, out AnimationState s) && s.clip != null ? s.clip : clip;
			playing = name ?? string.Empty;
			looping = wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
			endTime = Time.time + (c != null && c.length > 0f ? c.length : BlankLength);
			return true;
		}
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public void Rewind() { }
		public void Rewind(string name) { }
		public void Sample() { }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public AnimationClip GetClip(string name) { return states.TryGetValue(name, out AnimationState s) ? s.clip : null; }
		public int GetClipCount() { return states.Count; }
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in animations ?? new AnimationClip[0]) if (!states.ContainsKey(c.name)) AddClip(c, c.name);
			return states.Values.GetEnumerator();
		}
		/// <summary>The clips a prefab gives the animation (its list of animations, blank clips), as the prefab table names them.</summary>
		AnimationClip[] animations = null;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>
		/// The Animator methods do nothing here: no state changes and no trigger fires, unlike
		/// Unity, which runs the controller's state machine.
		/// </summary>
		public void Play(string state) { }
		public void Play(int stateNameHash) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetInteger(string name, int value) { }
		public void SetFloat(string name, float value) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause in this stub, even for a clip that does not
		/// loop; in Unity it turns false once such a clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null && clip.length > 0f; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	/// <summary>A particle system: no particles are drawn, so a played effect ends at once.</summary>
	public class ParticleSystem : Component
	{
		public bool loop, playOnAwake = true;
		public float time;
		public float startSize = 1f, startSpeed, startLifetime = 1f, playbackSpeed = 1f, emissionRate, duration, startDelay, startRotation;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public bool isPlaying { get { return false; } }
		public bool isStopped { get { return true; } }
		public bool isPaused { get { return false; } }
		public bool IsAlive() { return false; }
		public bool IsAlive(bool withChildren) { return false; }
		public int particleCount { get { return 0; } }
		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop() { }
		public void Stop(bool withChildren) { }
		public void Pause() { }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public void Encapsulate(Vector3 p) { Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p); center = (a + b) * 0.5f; size = b - a; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>Where the ray enters this collider (its bounds), within maxDistance.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			if (!enabled) return false;
			float d = Enter(ray);
			if (d < 0f || d > maxDistance) return false;
			hit = new RaycastHit { collider = this, point = ray.GetPoint(d), distance = d };
			return true;
		}

		// The ray's distance to the bounds (slab test), or -1 when it misses.
		protected virtual float Enter(Ray ray)
		{
			Bounds b = bounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], dir = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(dir) < 1e-7f) { if (o < lo || o > hi) return -1f; continue; }
				float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && far >= 0f ? Math.Max(near, 0f) : -1f;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The bounds are axis-aligned and leave out the object's rotation, and the ray test runs
		/// against them, so a rotated box is hit as if it were unrotated; Unity tests the rotated
		/// box itself.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		protected override float Enter(Ray ray)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
			if (disc < 0f) return -1f;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f) t = -b + (float)Math.Sqrt(disc);
			return t < 0f ? -1f : t;
		}
	}
	public class Rigidbody : Component { public bool isKinematic; public bool useGravity = true; public bool freezeRotation; public Vector3 velocity; }
	public class Collision { public Collider collider; public GameObject gameObject { get { return collider?.gameObject; } } public Transform transform { get { return collider?.transform; } } }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider?.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled, active collider that the ray passes through.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity)
		{
			hit = default(RaycastHit);
			foreach (Object o in EngineLoop.FindActive(typeof(Collider)))
				if (((Collider)o).Raycast(ray, out RaycastHit h, distance) && (hit.collider == null || h.distance < hit.distance)) hit = h;
			return hit.collider != null;
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>A camera that maps world and screen points (orthographic about its position).</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public bool orthographic = true;
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Color backgroundColor = Color.black;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				List<Object> cams = EngineLoop.FindActive(typeof(Camera));
				// With no active camera tagged MainCamera, this stub answers the first active
				// camera; Unity's Camera.main gives null then.
				return (Camera)(cams.FirstOrDefault(c => ((Camera)c).CompareTag("MainCamera")) ?? cams.FirstOrDefault());
			}
		}
		public static Camera[] allCameras { get { return EngineLoop.FindActive(typeof(Camera)).Cast<Camera>().ToArray(); } }

		float Scale { get { return Screen.height / (2f * orthographicSize); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x * Scale + Screen.width / 2f, d.y * Scale + Screen.height / 2f, d.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) / Scale, (p.y - Screen.height / 2f) / Scale, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		/// <summary>
		/// The ray always starts 1000 units behind the camera and points along +z, whatever the
		/// camera's rotation or projection; in Unity the ray starts at the near plane and follows
		/// the camera's projection and rotation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { Vector3 w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, transform.position.z - 1000f), Vector3.forward); }
		public void Render() { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	// ---------------------------------------------------------------- loading

	/// <summary>Assets under the resources folder (the setting GAME_RESOURCES, else the folder Resources.Root names);
	/// a missing one is a blank placeholder of the asked type, and a prefab a placeholder object.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static string Root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
		/// <summary>The type of an asset that is not a prefab (a texture, a material…), which an untyped load hands back.</summary>
		public static Dictionary<string, Type> AssetTypes = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (type == null && path != null && AssetTypes.TryGetValue(path, out Type assetType)) type = assetType;
			string key = path + "|" + type;
			if (loaded.TryGetValue(key, out Object o) && o) return o;
			string file = FindFile(path);
			// A file that exists is read only for an untyped, TextAsset or Object load; any other
			// type gets a blank placeholder even when its file is there, where Unity would load
			// the asset. A missing asset is also a blank here, not Unity's null.
			if (file != null && (type == null || type == typeof(TextAsset) || type == typeof(Object)))
				o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			else
				o = Blank(type, path);
			if (o != null) loaded[key] = o;
			return o;
		}
		/// <summary>
		/// LoadAll finds nothing in this stub; Unity's gives every asset of the type in the folder.
		/// </summary>
		public static Object[] LoadAll(string path, Type type) { return new Object[0]; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
		public static void UnloadAsset(Object asset) { }

		static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(Root) || !Directory.Exists(Root)) return null;
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f) == stem || Path.GetFileName(f).StartsWith(stem + ".") && !Path.GetFileName(f).Substring(stem.Length + 1).Contains("."));
		}

		/// <summary>A blank asset of the type asked for: a placeholder prefab for a game object or an untyped load.</summary>
		internal static Object Blank(Type type, string path)
		{
			string name = Path.GetFileNameWithoutExtension(path ?? string.Empty);
			if (type == null || type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = new GameObject(name, true);
				prefab.isAsset = true;
				if (path != null && EngineLoop.Prefabs.TryGetValue(path, out string[] entries)) EngineLoop.BuildPrefab(prefab, entries);
				return prefab;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = (GameObject)Blank(typeof(GameObject), path);
				return prefab.GetComponent(type);
			}
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset;
		public ResourceRequest() { Complete(); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset;
		public Object[] allAssets { get { return asset == null ? new Object[0] : new[] { asset }; } }
		public AssetBundleRequest() { Complete(); }
	}

	/// <summary>A downloaded bundle; no art is shipped, so each asset in it is a blank placeholder of the asked type. A bundle
	/// whose download is a zip archive lists its entries as its assets, and a text asset asked for by an entry's name
	/// (with or without extension) holds that entry's bytes (a text asset it lacks is null).</summary>
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public AssetBundle() { }
		internal AssetBundle(byte[] download)
		{
			if (download == null || download.Length < 4 || download[0] != 'P' || download[1] != 'K') return;
			try
			{
				using (var zip = new System.IO.Compression.ZipArchive(new MemoryStream(download)))
					foreach (var e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						using (var ms = new MemoryStream()) { e.Open().CopyTo(ms); files[e.FullName.ToLowerInvariant()] = ms.ToArray(); }
					}
			}
			catch (InvalidDataException) { files.Clear(); }
		}
		public Object mainAsset { get { return LoadAsset(name, name != null && Resources.AssetTypes.TryGetValue(name, out Type t) ? t : typeof(GameObject)); } }
		public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(GameObject)); }
		public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }
		public Object LoadAsset(string assetName, Type type)
		{
			string key = assetName + "|" + type;
			if (!assets.TryGetValue(key, out Object o) || !o)
			{
				byte[] data = type == typeof(TextAsset) ? File(assetName) : null;
				// the texts of an archive are all it holds: one it lacks is not there
				if (data == null && type == typeof(TextAsset) && files.Count > 0) return null;
				o = data != null ? new TextAsset(data) { name = Path.GetFileNameWithoutExtension(assetName) } : Resources.Blank(type, assetName);
				assets[key] = o;
			}
			return o;
		}
		byte[] File(string assetName)
		{
			string want = assetName.ToLowerInvariant();
			foreach (var f in files)
			{
				string file = Path.GetFileName(f.Key);
				if (f.Key == want || file == want || Path.GetFileNameWithoutExtension(file) == want) return f.Value;
			}
			return null;
		}
		public AssetBundleRequest LoadAssetAsync(string assetName) { return new AssetBundleRequest { asset = LoadAsset(assetName) }; }
		public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object { return new AssetBundleRequest { asset = LoadAsset<T>(assetName) }; }
		public AssetBundleRequest LoadAssetAsync(string assetName, Type type) { return new AssetBundleRequest { asset = LoadAsset(assetName, type) }; }
		public Object Load(string assetName) { return LoadAsset(assetName); }
		public Object Load(string assetName, Type type) { return LoadAsset(assetName, type); }
		/// <summary>
		/// Every name answers true here; Unity's Contains checks the bundle's asset list.
		/// </summary>
		public bool Contains(string assetName) { return true; }
		/// <summary>The entries of the downloaded archive; a blank bundle lists no assets.</summary>
		public string[] GetAllAssetNames() { return files.Keys.ToArray(); }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	/// <summary>The bundle cache: a version counts as cached once its download finished.</summary>
	public static class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, int version) { return cached.Contains(url + "#" + version); }
		public static bool CleanCache() { cached.Clear(); return true; }
		internal static void Store(string url, int version) { cached.Add(url + "#" + version); }
	}
}
