// The host's input and output: typed commands become engine input and contacts; after each command the
// scene loads, the GUI of the last pass (when it changed), the TextMesh texts that changed and the sounds started are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class Commands
{
	readonly TextWriter output;
	readonly List<string> heard = new List<string> ();
	readonly List<string> loaded = new List<string> ();
	readonly Dictionary<TextMesh, string> shownTexts = new Dictionary<TextMesh, string> ();
	readonly List<TextMesh> changedTexts = new List<TextMesh> ();
	string shownGui = "";

	// "exit <object> left|right|up|down": the way the ball leaves it
	static readonly string[] Ways = { "left", "right", "up", "down" };
	static readonly Vector3[] Directions = { new Vector3 (-1, 0, 0), new Vector3 (1, 0, 0), new Vector3 (0, 1, 0), new Vector3 (0, -1, 0) };

	// The commands being run: the engine's events go to it
	static Commands current;

	static Commands ()
	{
		Host.SoundStarted += source => { if (null != current) current.heard.Add (null != source.clip ? source.clip.name : "(no clip)"); };
		Host.TextChanged += text => { if (null != current && !current.changedTexts.Contains (text)) current.changedTexts.Add (text); };
		Host.LevelLoaded += name => { if (null != current) current.loaded.Add (name); };
	}

	Commands (TextWriter output)
	{
		this.output = output;
	}

	// Registers the scenes and prefabs, loads the first scene ("Main", or another as Unity's editor plays any scene) and shows it
	public static Commands Start (TextWriter output, string scene = "Main")
	{
		Host.Reset ();
		Scenes.Register ();
		Commands commands = current = new Commands (output);
		Host.LoadLevelNow (scene);
		Host.Run (0.1f);
		commands.Show ();
		return commands;
	}

	// Runs one typed command; false at "quit"
	public bool Execute (string line)
	{
		line = line.Trim ();
		if (line.Length == 0 || line.StartsWith ("#"))
			return true;
		int space = line.IndexOf (' ');
		string verb = (space < 0 ? line : line.Substring (0, space)).ToLowerInvariant ();
		string arg = space < 0 ? "" : line.Substring (space + 1).Trim ();
		float seconds = 0.1f;
		int way = verb == "exit" && arg.Contains (' ') ? Array.IndexOf (Ways, arg.Substring (arg.LastIndexOf (' ') + 1)) : -1;
		if (way >= 0)
			arg = arg.Substring (0, arg.LastIndexOf (' ')).Trim ();
		switch (verb) {
		case "quit":
			return false;
		case "click":
			Host.Click (arg);
			break;
		case "type":
			Host.Type (arg);
			break;
		case "slide": {
			string[] parts = arg.Split (' ');
			Host.Slide (int.Parse (parts [0]), float.Parse (parts [1], System.Globalization.CultureInfo.InvariantCulture));
			break;
		}
		case "toggle":
			Host.Toggle (int.Parse (arg));
			break;
		case "drag": {
			// A finger down in the middle of the screen, moved up by the pixels given, then lifted
			Vector2 at = new Vector2 (Screen.width / 2, Screen.height / 2);
			Host.SetTouches (Host.Touch (TouchPhase.Began, at));
			Host.Step ();
			Host.SetTouches (Host.Touch (TouchPhase.Moved, at + new Vector2 (0, float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture))));
			Host.Step ();
			Host.SetTouches ();
			break;
		}
		case "press":
			SetInput (arg, true);
			Host.Step ();
			SetInput (arg, false);
			break;
		case "hold":
			SetInput (arg, true);
			break;
		case "release":
			SetInput (arg, false);
			break;
		case "hit":
		case "enter":
		case "exit": {
			// "<object> with <other>": another named thing's contact (a bullet's) instead of the ball's
			int with = arg.IndexOf (" with ");
			string name = with < 0 ? arg : arg.Substring (0, with);
			GameObject other = FindNamed (name);
			GameObject ball = with < 0 ? FindBall () : FindNamed (arg.Substring (with + 6), other);
			if (null == other) {
				output.WriteLine ("(nothing named " + name + ")");
				return true;
			}
			if (null == ball) {
				output.WriteLine ("(no " + (with < 0 ? "ball in play" : arg.Substring (with + 6)) + ")");
				return true;
			}
			// The ball is where it touches the object
			if (verb != "exit")
				ball.transform.position = other.transform.position;
			if (verb == "hit")
				Host.Collide (ball, other);
			else if (verb == "enter")
				Host.TriggerEnter (ball, other);
			else {
				// It leaves that way at its speed (10 at least)
				if (way >= 0)
					ball.rigidbody.velocity = Directions [way] * Mathf.Max (Vector3.Magnitude (ball.rigidbody.velocity), 10);
				Host.TriggerExit (ball, other);
			}
			break;
		}
		case "wait":
			seconds = float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture);
			break;
		default:
			output.WriteLine ("(commands: click <text>, type <text>, slide <n> <value>, toggle <n>, drag <pixels>, press|hold|release <button or key>, hit|enter|exit <object> [with <object>], wait <seconds>, quit)");
			return true;
		}
		Host.Run (seconds);
		if (verb == "click" && null != Host.UnusedClick)
			output.WriteLine ("(no button " + Host.UnusedClick + ")");
		Show ();
		return true;
	}

	static void SetInput (string name, bool down)
	{
		if (name.Length == 1 || name.ToLowerInvariant () == name)
			Host.SetKey (name, down);
		else
			Host.SetButton (name, down);
	}

	// The first ball in play
	public static GameObject FindBall ()
	{
		return GameObject.FindGameObjectsWithTag ("Ball").FirstOrDefault ();
	}

	// An active object by its name, or the first whose name starts with it (clones are named "X(Clone)");
	// beside another object (a contact's other side) it is one of that name or its clone, never that object
	public static GameObject FindNamed (string name, GameObject except = null)
	{
		GameObject exact = GameObject.Find (name);
		if (null != exact && exact != except)
			return exact;
		GameObject prefixed = null;
		foreach (Object o in Object.FindObjectsOfType (typeof(Transform))) {
			Transform t = (Transform)o;
			if (t.gameObject == except)
				continue;
			if (t.name == name)
				return t.gameObject;
			if (null == prefixed && t.name.StartsWith (null == except ? name : name + "(", StringComparison.OrdinalIgnoreCase))
				prefixed = t.gameObject;
		}
		return prefixed;
	}

	// Prints what changed since the last command
	void Show ()
	{
		foreach (string name in loaded)
			output.WriteLine ("== " + name);
		loaded.Clear ();
		string gui = string.Join ("  ", Host.Controls.Where (c => c.Kind != "texture" && c.Kind != "box" && !string.IsNullOrEmpty (c.Text) || c.Kind == "slider" || c.Kind == "toggle" || c.Kind == "textfield")
			.Select (Describe));
		if (gui != shownGui) {
			if (gui.Length > 0)
				output.WriteLine (gui);
			shownGui = gui;
		}
		foreach (TextMesh text in changedTexts) {
			string shown;
			if (null == text || (shownTexts.TryGetValue (text, out shown) && shown == text.text))
				continue;
			shownTexts [text] = text.text;
			output.WriteLine (text.name + ": " + (text.text ?? "").Replace ("\n", " / "));
		}
		changedTexts.Clear ();
		if (heard.Count > 0)
			output.WriteLine ("sounds: " + string.Join (", ", heard));
		heard.Clear ();
	}

	static string Describe (GuiControl c)
	{
		string text = (c.Text ?? "").Replace ("\n", " / ");
		switch (c.Kind) {
		case "button":
			return "[" + text + "]";
		case "toggle":
			return ("[" + (c.Value != 0 ? "x" : " ") + "] " + text).TrimEnd ();
		case "textfield":
			return "<" + text + ">";
		case "slider":
			return "slider " + c.Value.ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture);
		default:
			return text;
		}
	}
}
