// Stand-in for the Unity engine (UnityEngine): camera and ray casts, time, input, screen,
// cursor, application, quality settings, PlayerPrefs, JsonUtility and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float x = (pos.x / Screen.width * 2f - 1f) * tan * Screen.width / Screen.height, y = (pos.y / Screen.height * 2f - 1f) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		/// <summary>Distance along the ray to the collider's surface, or null.</summary>
		internal abstract float? Cast(Ray ray);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override float? Cast(Ray ray)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r, disc = b * b - c;
			if (disc < 0) return null;
			float t = -b - (float)Math.Sqrt(disc);
			// With the origin inside the sphere, the far crossing counts as a hit, while Unity's
			// Raycast does not detect a collider that the ray starts inside.
			if (t < 0) t = -b + (float)Math.Sqrt(disc);
			return t < 0 ? (float?)null : t;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override float? Cast(Ray ray)
		{
			// The ray in the box's own space; the parameter along it is the same in both spaces.
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformVector(ray.direction);
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
			float[] hi = { lo[0] + size.x, lo[1] + size.y, lo[2] + size.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return null; continue; }
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return null;
			// The same holds here: an origin inside the box gives the exit point, where Unity
			// reports no hit.
			return near >= 0 ? near : far;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask { public int value; }

	public static class Physics
	{
		/// <summary>The nearest collider of an active object along the ray, within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()))
			{
				float? t = c.enabled ? c.Cast(ray) : null;
				if (t.HasValue && t.Value <= best)
				{
					best = t.Value;
					hit = new RaycastHit { point = ray.origin + ray.direction * t.Value, distance = t.Value, collider = c };
				}
			}
			return hit.collider != null;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }
	}

	public enum KeyCode
	{
		None, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	/// <summary>Input as the host sets it; Down and Up hold on the frame of the change.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();
		static bool[] mouse = new bool[3], mousePrev = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !prev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && prev.Contains(key); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouse[button] && !mousePrev[button]; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool anyKey { get { return held.Count > 0 || mouse.Any(b => b); } }

		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool down) { mouse[button] = down; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		internal static void EndFrame() { prev = new HashSet<KeyCode>(held); mousePrev = (bool[])mouse.Clone(); }
		internal static void Reset() { held.Clear(); prev.Clear(); mouse = new bool[3]; mousePrev = new bool[3]; axes.Clear(); }
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }
		/// <summary>The monitor's own mode.</summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
		/// <summary>
		/// The size changes at once, while Unity applies a resolution change when the current frame
		/// ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Application
	{
		/// <summary>The game's data folder: here the folder that holds the program.</summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static bool quitRequested { get; internal set; }
		public static void Quit() { quitRequested = true; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
		public static int qualityLevel { get; private set; }
		public static void SetQualityLevel(int index) { qualityLevel = index; }
	}

	/// <summary>An empty store: nothing in this game writes to it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) ? (float)v : 0f; }
	}

	/// <summary>Public fields only, enums as numbers; text it can't read throws ArgumentException.</summary>
	public static class JsonUtility
	{
		/// <summary>
		/// Only public fields are read and written, so private fields marked SerializeField are
		/// skipped, though Unity's JsonUtility includes them.
		/// </summary>
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers = { info => { if (info.Kind == JsonTypeInfoKind.Object) foreach (var p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList()) info.Properties.Remove(p); } }
			}
		};
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json)
		{
			try { return JsonSerializer.Deserialize<T>(json, options); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}
	}

	/// <summary>Unity's log, written to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
