// Stand-in for the Unity engine (UnityEngine): assets and media (Texture2D, Sprite, AudioClip, AudioSource,
// TextAsset, Camera, renderers, meshes, animation), Resources, WWW and WWWForm. No drawing, no sound output:
// textures are pixel buffers, clips are lengths read from their files. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's textures, sprites, audio, cameras, meshes, animation, Resources and WWW
	/// with no renderer or sound device behind them. Images and sounds are read only for their
	/// sizes and lengths, while EncodeToPNG writes real PNG bytes from the pixel buffer.
	/// Resources.Load turns files in the Resources folder under the data path into textures,
	/// sprites, clips or text by their extension. WWW fetches a file or an http(s) URL
	/// synchronously in its constructor, and AudioSource and Animation follow game time.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4, DXT1 = 10, DXT5 = 12 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20, AUDIOQUEUE = 21 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class Texture : Object
	{
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// The mipmap flag is ignored and no mip levels are kept; Unity allocates a mip chain when
		/// it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}
		public bool Resize(int w, int h)
		{
			base.width = w; base.height = h;
			pixels = new Color[w * h];
			return true;
		}

		// Reads a PNG's or JPEG's width and height from its header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) { Resize(8, 8); return false; }
			Resize(w, h);
			return true;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		/// <summary>
		/// Out-of-range coordinates are always clamped here, whatever wrapMode says; Unity clamps
		/// or repeats them by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}
		/// <summary>
		/// Does nothing here; in Unity, Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		// Reads the screen: with no renderer here, what was drawn is blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		// Writes a real PNG (8-bit RGBA) of the pixel buffer.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new MemoryStream();
			WriteInt(ihdr, width); WriteInt(ihdr, height);
			ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte ToByte(float f) { return (byte)Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255); }
		static void WriteInt(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in t.Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		/// <summary>
		/// The pivot is ignored, so the bounds are always centred on zero; in Unity the centre
		/// moves with the sprite's pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int frequency { get; internal set; } = 44100;

		// The length in seconds from a WAV's or an Ogg Vorbis file's header; null when neither.
		internal static AudioClip FromBytes(byte[] d, string name)
		{
			if (d == null || d.Length < 44) return null;
			var clip = new AudioClip { name = name };
			string magic = Encoding.ASCII.GetString(d, 0, 4);
			if (magic == "RIFF")
			{
				int pos = 12, byteRate = 0, dataLen = 0;
				while (pos + 8 <= d.Length)
				{
					string id = Encoding.ASCII.GetString(d, pos, 4);
					int len = BitConverter.ToInt32(d, pos + 4);
					if (id == "fmt ") { clip.frequency = BitConverter.ToInt32(d, pos + 12); byteRate = BitConverter.ToInt32(d, pos + 16); }
					if (id == "data") { dataLen = Math.Min(len, d.Length - pos - 8); break; }
					pos += 8 + len + (len & 1);
				}
				clip.length = byteRate > 0 ? (float)dataLen / byteRate : 0f;
				return clip;
			}
			if (magic == "OggS")
			{
				int rateAt = IndexOf(d, Encoding.ASCII.GetBytes("\u0001vorbis"), 0);
				if (rateAt < 0) return null;
				clip.frequency = BitConverter.ToInt32(d, rateAt + 12);
				long granule = 0;
				for (int i = d.Length - 14; i >= 0; i--)
					if (d[i] == 'O' && d[i + 1] == 'g' && d[i + 2] == 'g' && d[i + 3] == 'S') { granule = BitConverter.ToInt64(d, i + 6); break; }
				clip.length = clip.frequency > 0 ? (float)granule / clip.frequency : 0f;
				return clip;
			}
			return null;
		}
		static int IndexOf(byte[] d, byte[] pat, int from)
		{
			for (int i = from; i <= d.Length - pat.Length; i++)
			{
				int k = 0;
				while (k < pat.Length && d[i + k] == pat[k]) k++;
				if (k == pat.Length) return i;
			}
			return -1;
		}
	}

	// No sound is heard; isPlaying stays true for the clip's length in game time (while looping, until stopped).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NoClone] float endTime = -1f;
		public bool isPlaying { get { return endTime >= 0f && (loop || Time.time < endTime); } }
		public void Play()
		{
			if (clip == null) { endTime = -1f; return; }
			endTime = Time.time + clip.length;
		}
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c != null) endTime = Math.Max(endTime, Time.time + c.length);
		}
		[NoClone] float pausedLeft = -1f;
		public void Stop() { endTime = -1f; pausedLeft = -1f; }
		public void Pause() { if (isPlaying) { pausedLeft = endTime - Time.time; endTime = -1f; } }
		public void UnPause() { if (pausedLeft >= 0f) { endTime = Time.time + pausedLeft; pausedLeft = -1f; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				var cams = Player.LiveObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList();
				// When no enabled camera is tagged MainCamera, this stub falls back to the first
				// enabled camera, unlike Unity, which returns null.
				return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
			}
		}
		// An overlay canvas: one screen pixel is one world unit.
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 WorldToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return WorldToViewportPoint(p); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		/// <summary>
		/// Draws nothing here; in Unity, Render draws the camera's view into its target.
		/// </summary>
		public void Render() { }
	}

	/// <summary>
	/// Always returns a new shader with the given name, unlike Unity, which returns null for a
	/// shader it cannot find.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		/// <summary>
		/// Every normal is set to Vector3.back without regard to the triangles; Unity computes
		/// normals from the triangle faces.
		/// </summary>
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		// Hermite interpolation between the keys, clamped at the ends.
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (t > b.time) continue;
				float dt = b.time - a.time, s = dt <= 0f ? 1f : (t - a.time) / dt;
				float s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationClip : Object
	{
		public bool legacy;
		public WrapMode wrapMode;
		internal readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves.Add((relativePath, type, propertyName, curve)); }
		internal float length { get { return curves.Count == 0 ? 0f : curves.Max(c => c.curve.keys.Length == 0 ? 0f : c.curve.keys[c.curve.keys.Length - 1].time); } }
	}

	public class AssetBundle : Object
	{
		public string[] assetNames = new string[0];
		public string[] GetAllAssetNames() { return assetNames; }
		/// <summary>
		/// Always null here, unlike Unity, which loads the named asset from the bundle.
		/// </summary>
		public Object LoadAsset(string name) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { DestroyImmediate(this); }
	}

	public class Resources
	{
		// A prefab path gives the template that the start builds; other paths load files under Assets/Resources.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject t = Player.Template(path);
				if (t != null) return t;
			}
			// Only the Resources folder directly under Application.dataPath is searched; Unity
			// looks in every Resources folder in the project.
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
			return file == null ? null : LoadFile(file, type);
		}

		static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] bytes = File.ReadAllBytes(file);
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				var tex = new Texture2D(2, 2) { name = name };
				tex.LoadImage(bytes);
				if (type == typeof(Texture2D) || type == typeof(Texture)) return tex;
				if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				return tex;
			}
			if (ext == ".wav" || ext == ".ogg") return AudioClip.FromBytes(bytes, name);
			if (type != typeof(Object) && type != typeof(TextAsset)) return null;
			return new TextAsset(bytes) { name = name };
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Application.dataPath, "Resources", path);
			var list = new List<T>();
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f))
					if (LoadFile(f, typeof(T)) is T t) list.Add(t);
			if (list.Count == 0 && Load(path, typeof(T)) is T one) list.Add(one);
			return list.ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			var list = new List<T>();
			foreach (GameObject go in Player.LiveObjects())
			{
				if (go is T g) list.Add(g);
				list.AddRange(go.components.OfType<T>());
			}
			return list.ToArray();
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
	}

	// File paths and http(s) URLs, fetched at once and done from the next frame. The host-mapping setting GAME_HOST_MAP ("host=http://127.0.0.1:8765;...")
	// sends a named host or address to this machine; a relative URL is resolved against GAME_BASE_URL, as a browser does.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		public static string HostMap = Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? "";
		public static string BaseUrl = Environment.GetEnvironmentVariable("GAME_BASE_URL") ?? "";

		public readonly string url;
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		readonly int frame = Player.FrameCount;
		public bool isDone { get { return Player.FrameCount > frame; } }
		public override bool keepWaiting { get { return !isDone; } }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			try { Fetch(MapUrl(url), postData); }
			catch (Exception ex) { error = ex.Message; }
		}

		public static string MapUrl(string url)
		{
			if (url == null) return null;
			if (!url.Contains("://") && !Path.IsPathRooted(url) && BaseUrl != "") url = new Uri(new Uri(BaseUrl), url).ToString();
			foreach (string pair in HostMap.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq < 0) continue;
				string host = pair.Substring(0, eq).Trim(), target = pair.Substring(eq + 1).Trim().TrimEnd('/');
				foreach (string scheme in new[] { "http://", "https://" })
					if (url.StartsWith(scheme + host + "/", StringComparison.OrdinalIgnoreCase) || string.Equals(url, scheme + host, StringComparison.OrdinalIgnoreCase))
						return target + url.Substring((scheme + host).Length);
			}
			return url;
		}

		void Fetch(string target, byte[] postData)
		{
			if (target.StartsWith("http://") || target.StartsWith("https://"))
			{
				HttpResponseMessage resp;
				if (postData == null) resp = client.GetAsync(target).Result;
				else
				{
					var content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					resp = client.PostAsync(target, content).Result;
				}
				bytes = resp.Content.ReadAsByteArrayAsync().Result;
				foreach (var h in resp.Headers.Concat(resp.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				return;
			}
			string path = target.StartsWith("file://") ? Uri.UnescapeDataString(new Uri(target).LocalPath) : target;
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		// Asset bundles are not read here.
		public AssetBundle assetBundle { get { return null; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public AudioClip GetAudioClip() { return AudioClip.FromBytes(bytes, Path.GetFileNameWithoutExtension(url)); }
		// Decodes as the type given, as the engine does: data of another type (AUDIOQUEUE is iOS's hardware decoder) gives no clip.
		public AudioClip GetAudioClipCompressed(bool threeD, AudioType type)
		{
			AudioType of = bytes.Length >= 4 && Encoding.ASCII.GetString(bytes, 0, 4) == "OggS" ? AudioType.OGGVORBIS : AudioType.WAV;
			return type == AudioType.UNKNOWN || type == of ? GetAudioClip() : null;
		}
		public void Dispose() { }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
	}
}

namespace UnityEngine
{
	// Plays legacy clips' local-position curves on the named children, over game time.
	public class Animation : MonoBehaviour
	{
		[NoClone] readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		[NoClone] AnimationClip playing;
		[NoClone] float startTime;
		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public bool Play(string animation)
		{
			if (!clips.TryGetValue(animation, out playing)) return false;
			startTime = Time.time;
			return true;
		}
		void Update()
		{
			if (playing == null) return;
			float t = Time.time - startTime, len = playing.length;
			if (playing.wrapMode == WrapMode.Loop && len > 0f) t %= len;
			foreach (var c in playing.curves)
			{
				Transform target = c.path == "" ? transform : transform.Find(c.path);
				if (target == null || !c.property.StartsWith("m_LocalPosition.")) continue;
				Vector3 p = target.localPosition;
				float v = c.curve.Evaluate(t);
				switch (c.property[c.property.Length - 1]) { case 'x': p.x = v; break; case 'y': p.y = v; break; default: p.z = v; break; }
				target.localPosition = p;
			}
		}
	}

	public class Animator : Behaviour
	{
		[NoClone] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>
		/// Values are only stored and read back here; in Unity they drive the animator controller's
		/// transitions.
		/// </summary>
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
	}
}
