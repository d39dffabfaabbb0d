// Stand-in for the Unity engine (UnityEngine): objects, components, their lifecycle messages,
// coroutines, the frame loop and scene loading. Plain, with no renderer; the host program builds
// the scenes and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool IsDead { get { return destroyed; } }

		// Unity reports a destroyed object as null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.IsDead, bNull = ReferenceEquals(b, null) || b.IsDead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsDead; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Object copy = Engine.Clone(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return (T)copy;
		}
		public static void Destroy(Object obj, float t = 0f) { Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			// Marks the root of the hierarchy as kept, so a child object keeps its whole tree in
			// this stub; Unity keeps only root objects and warns when given a child.
			go.transform.root.gameObject.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			// Like Unity's serializer, serializable class fields start as new objects.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null && ft.IsClass && !ft.IsArray
					&& (ft.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(ft));
			}
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActivationChanged(this, was);
		}

		/// <summary>Calls the named method, whatever its access, on every component of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
				if (m == null) continue;
				received = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined just gives null in this stub, unlike Unity, which throws
			// for a tag not defined in its tag list.
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal override bool IsDead { get { return destroyed || go == null || go.destroyed; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !IsDead && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && !IsDead && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// The first step runs even when the object is inactive, where Unity logs an error and
		/// starts nothing.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		/// <summary>Stops only the running instance that is this very enumerator.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			// Every coroutine running this enumerator stops, whatever behaviour started it, while
			// Unity's StopCoroutine acts only on the behaviour it is called on.
			foreach (Coroutine c in Engine.coroutines) if (c.routine == routine) c.done = true;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeAt;
		internal long frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The host's side of the engine: scenes are registered by name and built by the host, and each
	/// call of Frame runs one frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Behaviour> loading;
		internal static string pendingScene;
		static long frame;
		public const float FrameStep = 1f / 60f;

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Clears every object and the engine's state, then builds the scene.</summary>
		public static void Launch(string scene)
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Time.Reset();
			Input.Reset();
			Screen.SetResolution(1920, 1080, true);
			Cursor.visible = true;
			Application.quitRequested = false;
			XInputDotNetPure.GamePad.Reset();
			Load(scene);
		}

		public static void Frame()
		{
			frame++;
			// Each frame advances a fixed sixtieth of a second scaled by timeScale, where Unity
			// measures the real time the frame took.
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Behaviour[] all = objects.SelectMany(g => g.components).OfType<Behaviour>().ToArray();
			foreach (Behaviour b in all)
				if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in all)
				if (b.started && b.isActiveAndEnabled) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.frame < frame && Time.time >= c.wakeAt) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) DestroyNow(g);
				Load(scene);
			}
			Input.EndFrame();
		}

		static void Load(string scene)
		{
			Action build;
			if (!scenes.TryGetValue(scene, out build))
			{
				Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			// Awake waits until the whole scene is built and wired, as when Unity loads a scene.
			loading = new List<Behaviour>();
			build();
			List<Behaviour> built = loading;
			loading = null;
			foreach (Behaviour b in built) Wake(b);
		}

		internal static void Added(Component c)
		{
			if (c is Behaviour b)
			{
				if (loading != null) loading.Add(b);
				else Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (b.awoken || b.IsDead || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.IsDead && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject g, bool wasActive)
		{
			bool now = g.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Transform t in g.transform.Subtree().ToArray())
			{
				if (t.gameObject != g && !t.gameObject.activeSelf) continue;
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray())
				{
					if (now)
					{
						if (!b.awoken) Wake(b);
						else if (b.enabled) Call(b, "OnEnable");
					}
					else
					{
						StopCoroutines(b);
						if (b.awoken && b.enabled) Call(b, "OnDisable");
					}
				}
			}
		}

		static void StopCoroutines(Behaviour b)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)b) c.done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is Component c && !(obj is Transform))
			{
				if (c is Behaviour b && b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable");
				if (c is Behaviour sb) StopCoroutines(sb);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			// A Transform given here destroys its whole object, while Unity refuses to destroy a
			// Transform and logs an error.
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			if (g.destroyed) return;
			if (g.activeInHierarchy) g.SetActive(false);
			foreach (Transform t in g.transform.Subtree().ToArray())
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
				// OnDestroy is never sent, here or for a single component, though Unity sends it
				// to each destroyed script that had been awoken.
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>()) StopCoroutines(b);
			}
			g.transform.parent = null;
		}

		internal static void Step(Coroutine c)
		{
			c.frame = frame;
			if (c.owner.IsDead) { c.done = true; return; }
			if (!c.routine.MoveNext()) { c.done = true; return; }
			// Any other yielded value, a nested coroutine or enumerator included, waits only one
			// frame, while Unity waits for a nested coroutine to finish.
			c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		internal static void Call(Behaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			// The return value is dropped, so a Start or other message declared as an IEnumerator
			// never runs its body here, while Unity runs it as a coroutine.
			if (m != null) Invoke(b, m, null);
		}

		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			// An exception from a script propagates out of Frame and skips the rest of that frame,
			// while Unity logs it and goes on with the other scripts.
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>Copies an object with its children and component values; references inside the copy point into the copy.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			List<Behaviour> woken = loading;
			loading = new List<Behaviour>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Object && map.ContainsKey(v)) f.SetValue(c, map[v]);
						else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
						{
							Array na = (Array)a.Clone();
							for (int i = 0; i < na.Length; i++) { object e = na.GetValue(i); if (e != null && map.ContainsKey(e)) na.SetValue(map[e], i); }
							f.SetValue(c, na);
						}
					}
			}
			List<Behaviour> built = loading;
			loading = woken;
			foreach (Behaviour b in built) { if (loading != null) loading.Add(b); else Wake(b); }
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// This is a shallow copy: lists, arrays of plain values and serializable class
				// instances stay shared with the original, while Unity's Instantiate gives the
				// copy its own serialized data.
				Component n = c.Copy();
				n.go = copy;
				if (n is Behaviour b) { b.awoken = false; b.started = false; }
				copy.components.Add(n);
				map[c] = n;
				Added(n);
			}
			foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}
}
