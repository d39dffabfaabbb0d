// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement): assets, renderers, sound, the UI controls and scene loading.
// There is no renderer and no sound device: these hold their values, and sound is logged.
using System;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public class Material : Object { public Material(string name) { this.name = name; } }
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
	public class TextAsset : Object { }

	public class MeshRenderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class LineRenderer : Component { }

	public class TextMesh : Component { public string text = ""; }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>Hermite interpolation between the keys, held flat outside them.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			Debug.Log("AudioSource " + name + " plays " + (clip != null ? clip.name : "nothing") + (loop ? " looped" : "") + " at volume " + volume);
		}
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			Debug.Log("AudioSource " + name + " plays " + (shot != null ? shot.name : "nothing") + " once at volume " + volume * volumeScale);
		}
	}
}

namespace UnityEngine.UI
{
	public class RectTransform { public Vector2 sizeDelta; }

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get; } = new RectTransform();
	}

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic { public Sprite sprite; }

	/// <summary>The value stays within minValue..maxValue whenever any of the three is set.</summary>
	public class Slider : Behaviour
	{
		float min, max = 1f, val;
		public bool interactable = true;
		public float minValue { get { return min; } set { min = value; this.value = val; } }
		public float maxValue { get { return max; } set { max = value; this.value = val; } }
		public float value { get { return val; } set { val = Mathf.Clamp(value, min, max); } }
	}

	public class InputField : Behaviour
	{
		string _text = "";
		public bool interactable = true;
		/// <summary>The Text that shows what is typed.</summary>
		public Text textComponent;
		public string text { get { return _text; } set { _text = value ?? ""; if (textComponent != null) textComponent.text = _text; } }
	}

	public class Toggle : Behaviour { public bool isOn; }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes, and the scene is built.</summary>
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
