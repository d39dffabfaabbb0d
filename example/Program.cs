/*
 * Reads commands from standard input one line at a time, runs each against the game and prints
 * whatever it returns. When a command fails, it prints "error: " and the message, and the loop
 * goes on. Launch registers the scenes, starts main_menu and runs one frame. Run drops any text
 * after '#', splits the line into words and picks the action by the first word. Most input
 * commands set a simulated input, step a frame, then clear it and step again, so a press and its
 * release land in separate frames. Objects are found by their hierarchy path, and Click and Get
 * reach components through reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// The start: does Unity's part. It builds main_menu, runs frames of 1/60 s and turns the
/// commands read from standard input into the player's input.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Launch();
		string line;
		// The quit flag is checked before ReadLine, so no further line is read once "quit" has
		// run.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				string output = Run(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>Starts the game anew: builds main_menu and runs its first frame.</summary>
	public static void Launch()
	{
		Scenes.Register();
		Engine.Launch("main_menu");
		Engine.Frame();
	}

	public static void Frames(int count)
	{
		// Stops early once a quit is requested, so a long wait after quitting ends at once.
		for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Frame();
	}

	/// <summary>Runs one command; returns what it shows.</summary>
	public static string Run(string line)
	{
		int comment = line.IndexOf('#');
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of it: "set
		// SensitivityInput 3.5   # note" gives set, SensitivityInput, 3.5.
		string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		// Rejoins the words from the third one on with single spaces, so "set Name hello   world"
		// sets "hello world".
		string rest = string.Join(" ", words.Skip(2));
		switch (words[0])
		{
		// The argument is everything after the method name, or null when there is none; null picks
		// a parameterless overload in Click.
		case "click": Click(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); Frames(1); break;
		case "open": Find(words[1]).SetActive(true); Frames(1); break;
		case "close": Find(words[1]).SetActive(false); Frames(1); break;
		case "set": Set(Find(words[1]), rest); Frames(1); break;
		case "key":
			// Parsing ignores case, so "key escape" gives KeyCode.Escape; an unknown name throws
			// and is printed as an error.
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
			Input.SetKey(key, true); Frames(1);
			Input.SetKey(key, false); Frames(1);
			break;
		case "mouse": Input.SetMouseButton(int.Parse(words[1]), true); Frames(1); Input.SetMouseButton(int.Parse(words[1]), false); Frames(1); break;
		// hold and release let a button stay down across other commands, such as a wait.
		case "hold": Input.SetMouseButton(int.Parse(words[1]), true); Frames(1); break;
		case "release": Input.SetMouseButton(int.Parse(words[1]), false); Frames(1); break;
		case "pad": Pad(words); break;
		case "look":
			// The mouse axes move for exactly one frame and are then zeroed, so "look 5 -2" turns
			// the view once and does not keep turning it.
			Input.SetAxis("Mouse X", Number(words[1])); Input.SetAxis("Mouse Y", Number(words[2])); Frames(1);
			Input.SetAxis("Mouse X", 0f); Input.SetAxis("Mouse Y", 0f);
			break;
		case "aim": Aim(words[1]); break;
		// Seconds become frames at 60 per second and are rounded: "wait 1.5" runs 90 frames and
		// "wait 0.005" runs none.
		case "wait": Frames((int)Math.Round(Number(words[1]) * 60)); break;
		case "seed": UnityEngine.Random.InitState(int.Parse(words[1])); break;
		case "show": return Show();
		// Only show and get return text; every other command returns "", which Main does not
		// print.
		case "get": return Get(Find(words[1]), words[2]);
		case "quit": Application.Quit(); break;
		default: throw new ArgumentException("unknown command " + words[0]);
		}
		return "";
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static string Path(GameObject g)
	{
		// Builds the path from the root down: Hits under ResultWindow under GameUI under
		// GameManager gives "GameManager/GameUI/ResultWindow/Hits".
		return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
	}

	/// <summary>An object by its name or by the end of its path, such as ResultWindow/Hits.</summary>
	public static GameObject Find(string name)
	{
		// An exact path wins first, then a path ending in "/" plus the name; the slash keeps
		// "Hits" from matching "OtherHits". With several matches the first in Engine.Objects is
		// taken, so "Hits" may be GameUI/Hits, while "ResultWindow/Hits" is unambiguous.
		GameObject found = Engine.Objects.FirstOrDefault(g => Path(g) == name) ?? Engine.Objects.FirstOrDefault(g => Path(g).EndsWith("/" + name));
		if (found == null) throw new ArgumentException("no object " + name);
		return found;
	}

	/// <summary>Calls the method on the object's component that has it, as a button or list row does.</summary>
	static void Click(GameObject g, string method, string arg)
	{
		// Collects public methods of that name from every component, putting those whose first
		// parameter is not a string first (false sorts before true). Parameterless, int, float or
		// bool overloads are therefore tried before the string one, which accepts any argument.
		foreach (MethodInfo m in g.GetComponents<Component>().SelectMany(c => c.GetType().GetMethods()).Where(m => m.Name == method)
			.OrderBy(m => m.GetParameters().Select(p => p.ParameterType == typeof(string)).FirstOrDefault()))
		{
			ParameterInfo[] ps = m.GetParameters();
			object value = null;
			// A parameterless method fits only when there is no argument. A single
			// PointerEventData parameter always fits with a fresh event. Any other single
			// parameter needs an argument that converts.
			bool fits = ps.Length == 0 ? arg == null
				: ps.Length == 1 && (ps[0].ParameterType == typeof(PointerEventData) ? (value = new PointerEventData()) != null
				: arg != null && TryConvert(arg, ps[0].ParameterType, out value));
			if (!fits) continue;
			// Invokes on the first component of the declaring type, and unwraps the reflection
			// wrapper so the game's own exception message is printed.
			try { m.Invoke(g.GetComponents<Component>().First(c => m.DeclaringType.IsInstanceOfType(c)), ps.Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			return;
		}
		// Also reached when methods of that name exist but none fits the argument.
		throw new ArgumentException("no method " + method + " on " + g.name);
	}

	static bool TryConvert(string arg, Type type, out object value)
	{
		value = arg;
		if (type == typeof(string)) return true;
		// On a failed parse the value holds 0 or false, but the false result keeps it unused.
		if (type == typeof(int)) { int i; bool ok = int.TryParse(arg, out i); value = i; return ok; }
		if (type == typeof(float)) { float f; bool ok = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f); value = f; return ok; }
		if (type == typeof(bool)) { bool b; bool ok = bool.TryParse(arg, out b); value = b; return ok; }
		// Parameters of any other type never fit.
		return false;
	}

	/// <summary>The player edits a control: a slider's value, a field's text or a toggle.</summary>
	static void Set(GameObject g, string value)
	{
		// Only the first control found is set, checked as slider, then field, then toggle. A
		// toggle turns on for "on", "true" or "1", and off for anything else.
		if (g.GetComponent<Slider>() != null) g.GetComponent<Slider>().value = Number(value);
		else if (g.GetComponent<InputField>() != null) g.GetComponent<InputField>().text = value;
		else if (g.GetComponent<Toggle>() != null) g.GetComponent<Toggle>().isOn = value == "on" || value == "true" || value == "1";
		else throw new ArgumentException(g.name + " is no control");
	}

	/// <summary>pad BUTTON presses and releases it; pad stick DX DY moves the right stick for a frame. Either plugs a pad in first.</summary>
	static void Pad(string[] words)
	{
		// Starts from the current pad state so other buttons and sticks keep their values.
		GamePadState state = GamePad.GetState(PlayerIndex.One);
		state.IsConnected = true;
		if (words[1] == "stick")
		{
			// The right stick is held for one frame and then centred.
			state.ThumbSticks.Right = new GamePadThumbStick { X = Number(words[2]), Y = Number(words[3]) };
			GamePad.SetState(PlayerIndex.One, state);
			Frames(1);
			state.ThumbSticks.Right = new GamePadThumbStick();
			GamePad.SetState(PlayerIndex.One, state);
			return;
		}
		// Runs twice: down=1 presses the button and down=0 releases it, each followed by a frame.
		// Triggers take down itself, 1 or 0, as their pull.
		for (int down = 1; down >= 0; down--)
		{
			ButtonState b = down == 1 ? ButtonState.Pressed : ButtonState.Released;
			switch (words[1])
			{
			case "A": state.Buttons.A = b; break;
			case "B": state.Buttons.B = b; break;
			case "X": state.Buttons.X = b; break;
			case "Y": state.Buttons.Y = b; break;
			case "Start": state.Buttons.Start = b; break;
			case "Back": state.Buttons.Back = b; break;
			case "LB": state.Buttons.LeftShoulder = b; break;
			case "RB": state.Buttons.RightShoulder = b; break;
			case "LT": state.Triggers.Left = down; break;
			case "RT": state.Triggers.Right = down; break;
			// An unknown name throws in the first pass, before any state is sent.
			default: throw new ArgumentException("no pad button " + words[1]);
			}
			GamePad.SetState(PlayerIndex.One, state);
			Frames(1);
		}
	}

	/// <summary>Turns the player and its camera straight at the active object of that name, or else of that tag.</summary>
	static void Aim(string nameOrTag)
	{
		// An active object with that exact name is preferred; only if none exists is the tag
		// tried.
		GameObject target = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == nameOrTag)
			?? Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == nameOrTag);
		if (target == null) throw new ArgumentException("nothing active named or tagged " + nameOrTag);
		Transform cam = Camera.main.transform;
		Vector3 d = target.transform.position - cam.position;
		// For d=(10,0,0), straight along +x, yaw is atan2(10,0)=90° and pitch is 0. A target above
		// gives negative pitch, since a positive x rotation tilts a Unity view down.
		float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), pitch = (float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI);
		// Yaw goes on the camera's parent and pitch on the camera itself, matching the
		// Player/Camera pair that map scenes build.
		cam.parent.rotation = Quaternion.Euler(0f, yaw, 0f);
		cam.localRotation = Quaternion.Euler(pitch, 0f, 0f);
	}

	/// <summary>Every active Text and TextMesh as path: text.</summary>
	public static string Show()
	{
		List<string> lines = new List<string>();
		foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			// Text is listed only when its component is enabled; TextMesh is listed whenever its
			// object is active.
			foreach (Text t in g.GetComponents<Text>().Where(t => t.enabled)) lines.Add(Path(g) + ": " + t.text);
			foreach (TextMesh t in g.GetComponents<TextMesh>()) lines.Add(Path(g) + ": " + t.text);
		}
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>A field or property, as COMPONENT.MEMBER.</summary>
	static string Get(GameObject g, string member)
	{
		// "ResultWindow.accuracy" gives the component's short type name and the member name.
		string[] parts = member.Split('.');
		Component c = g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == parts[0]);
		if (c == null) throw new ArgumentException(g.name + " has no " + parts[0]);
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// A field, public or not, is tried before a property of that name.
		FieldInfo f = c.GetType().GetField(parts[1], all);
		object value = f != null ? f.GetValue(c) : c.GetType().GetProperty(parts[1], all).GetValue(c);
		// Arrays print as their items joined with ", ", and other values print through their
		// string form.
		return Path(g) + " " + member + " = " + (value is Array a ? string.Join(", ", a.Cast<object>()) : value);
	}
}
