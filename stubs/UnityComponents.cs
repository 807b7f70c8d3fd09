// Stand-in for Unity's built-in components: Transform and RectTransform, plain physics (Rigidbody, colliders and their
// messages), camera, renderers, particles, audio, textures and screenshots, Resources, JsonUtility and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {
	// Positions add up along the parents; rotation and scale do not move children.
	public class Transform : Component {
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Quaternion rotation {
			// Parent rotations are ignored here, so this is just the local rotation; Unity's
			// Transform.rotation is the rotation in world space.
			get { return Quaternion.Euler(localEulerAngles); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.ActivityChanged(gameObject, was);
		}

		public void Translate(Vector3 v) { position += v; }
		public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Bodies fall and move; a body's collider that newly overlaps another sends the enter messages to both.
		internal static void Step() {
			var bodies = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList();
			// Here bodies only move by their velocity and pass through each other; Unity's solver
			// pushes solid colliders apart.
			foreach (var b in bodies.Where(b => !b.isKinematic)) {
				if (b.useGravity) b.velocity += gravity * Time.deltaTime;
				b.position += b.velocity * Time.deltaTime;
			}
			var colliders = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var b in bodies) {
				foreach (var mine in b.gameObject.GetComponents<Collider>().Where(c => c.enabled)) {
					foreach (var other in colliders) {
						if (other.gameObject == b.gameObject || !mine.bounds.Intersects(other.bounds)) continue;
						var pair = mine.GetHashCode() < other.GetHashCode() ? (mine, other) : (other, mine);
						if (now.Add(pair) && !Engine.touching.Contains(pair)) Enter(mine, other);
					}
				}
			}
			Engine.touching.Clear();
			Engine.touching.UnionWith(now);
		}

		/// <summary>
		/// Only the enter messages exist here; Unity also sends the Stay and Exit messages.
		/// </summary>
		static void Enter(Collider a, Collider b) {
			if (a.isTrigger || b.isTrigger) {
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
				return;
			}
			Bounds x = a.bounds, y = b.bounds;
			Vector3 lo = new Vector3(Math.Max(x.min.x, y.min.x), Math.Max(x.min.y, y.min.y), Math.Max(x.min.z, y.min.z));
			Vector3 hi = new Vector3(Math.Min(x.max.x, y.max.x), Math.Min(x.max.y, y.max.y), Math.Min(x.max.z, y.max.z));
			var contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f } };
			Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts });
			Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts });
		}

		static void Send(Collider c, string message, object arg) {
			foreach (var m in c.gameObject.GetComponents<MonoBehaviour>()) {
				// Disabled scripts are skipped here, whereas Unity also delivers collision and
				// trigger messages to disabled MonoBehaviours.
				if (!c.destroyed && m.enabled && m.gameObject.activeInHierarchy) m.Send(message, arg);
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public class Collider : Component {
		public bool isTrigger, enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one, center;
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	// A simple perspective camera looking along +z.
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;
		/// <summary>
		/// The first active object that holds a Camera wins, with no tag or enabled check; Unity's
		/// Camera.main is the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width * 0.5f + d.x * Focal / d.z, Screen.height * 0.5f + d.y * Focal / d.z, d.z);
		}

		public Ray ScreenPointToRay(Vector3 s) {
			return new Ray(transform.position, new Vector3((s.x - Screen.width * 0.5f) / Focal, (s.y - Screen.height * 0.5f) / Focal, 1f));
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public Color GetColor(string property) { return colors.TryGetValue(property, out var c) ? c : color; }
		public void SetColor(string property, Color c) { colors[property] = c; }
	}

	public class Renderer : Component {
		/// <summary>
		/// This is a plain field: reading it gives the shared assigned material, whereas Unity's
		/// getter makes a per-renderer copy on first access.
		/// </summary>
		public Material material;
		public bool enabled = true;
	}

	public class MeshFilter : Component { }
	public class TrailRenderer : Renderer { }
	public class LineRenderer : Renderer { }

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Sprite : Object { }

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixels(Color[] colors) { pixels = colors; }

		public byte[] EncodeToPNG() {
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) {
					Color c = pixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.Clamp(f * 255f, 0, 255));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var head = new List<byte>();
			head.AddRange(BigEndian(width));
			head.AddRange(BigEndian(height));
			head.AddRange(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", head.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}

	// The plain renderer: a frame is the main camera's background colour.
	public static class ScreenCapture {
		public static Texture2D CaptureScreenshotAsTexture() {
			// Each side is a quarter of the screen's, rounded down, so a 1080 by 1920 screen gives
			// 270 by 480; Unity captures at screen size.
			var t = new Texture2D(Screen.width / 4, Screen.height / 4) { name = "Screenshot" };
			Camera cam = Camera.main;
			t.SetPixels(Enumerable.Repeat(cam != null ? cam.backgroundColor : Color.black, t.width * t.height).ToArray());
			return t;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	// What sounds is recorded in `played` as "clip@volume".
	public class AudioSource : Behaviour {
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute, isPlaying;

		public void Play() {
			isPlaying = true;
			Record(clip, 1f);
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { Record(c, volumeScale); }

		void Record(AudioClip c, float scale) {
			if (c != null && !mute && volume * scale > 0f) played.Add(c.name + "@" + (volume * scale).ToString("0.##"));
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		// Reads Resources/<path>.txt beside the program.
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			// Only .txt files are found, and any T other than TextAsset gives null through the
			// as-cast; Unity loads every asset type from Resources folders.
			return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}

	// Public fields only, as Unity's JsonUtility.
	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver {
				Modifiers = { info => {
					foreach (var p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList()) info.Properties.Remove(p);
				} }
			}
		};
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	// Kept in prefs.json under persistentDataPath.
	public static class PlayerPrefs {
		static string loadedFrom;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				string file = Path.Combine(Application.persistentDataPath, "prefs.json");
				if (loadedFrom != file) {
					loadedFrom = file;
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		/// <summary>
		/// Values reach disk only when Save is called; Unity also writes them when the application
		/// quits.
		/// </summary>
		public static void Save() {
			string json = JsonSerializer.Serialize(Prefs);
			File.WriteAllText(loadedFrom, json);
		}
	}
}
