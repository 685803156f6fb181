/*
 * Reads the start options, builds the chosen scene through EngineLoop with Scenes.Build as its
 * builder, then reads standard input line by line and hands each trimmed line to Execute. Input
 * commands queue taps, swipes or keys on Input and then run the frames they take. Click and Press
 * call scene scripts or uGUI buttons directly and then run one frame. The gui and type commands
 * act on the IMGUI layer and then run one frame. Show and scene only report. A command that throws
 * is printed with "! " and the session goes on; quit, end of input or EngineLoop.QuitRequested end
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It loads the first scene, runs the player loop and follows
/// the game's own scene changes, and reads typed commands (see Help) on standard input.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed by "help"; each command named here is a case in Execute's switch, so a new case
	/// needs a line here too.
	/// </summary>
	const string Help = @"commands:
  run N                 run N frames (30 a second)
  until SCENE [N]       run frames until SCENE is loaded (at most N, default 600)
  key NAME              press and release a key (Escape, LeftArrow, RightArrow, UpArrow, DownArrow, ...)
  tap X Y               tap the screen at pixel X,Y (0,0 is bottom left; the screen is 1280x720)
  swipe X1 Y1 X2 Y2     swipe from one point to another
  swipe left|right|up|down   a swipe from the middle of the screen
  click [OBJECT] SCRIPT.METHOD [ARG]  what a wired button does: call a scene script's handler
                        (on the named object); a button that is not interactable refuses
  press NAME [N]        tap the N-th (from 0) active uGUI button on an object named NAME
  gui LABEL             press the on-screen (IMGUI) button, toggle or grid item with that text;
                        gui @N presses the N-th control that show lists (for buttons without text);
                        a press that matches no control on the screen is dropped
  type N TEXT           type TEXT into the N-th on-screen text field (from 0)
  show [NAME]           the scene's objects (or those whose name contains NAME) and what they show
  scene                 the loaded scene
  quit";

	public static int Main(string[] args)
	{
		// The word after "--content"; when the flag is absent or is the last word, this is null
		// and no content server starts.
		string content = args.SkipWhile(a => a != "--content").Skip(1).FirstOrDefault();
		if (content != null) ContentServer.StartFor(content);
		// An absent "--scene", or one with no word after it, opens Scenes.First.
		string scene = args.SkipWhile(a => a != "--scene").Skip(1).FirstOrDefault() ?? Scenes.First;
		if (!Scenes.Openable.Contains(scene))
		{
			// Skip(1) drops First from the list, since First is the default, which leaves
			// "LevelAndScaleMaker or Prototype"; the exit code 1 tells a calling script the start
			// failed.
			Console.WriteLine("--scene opens " + string.Join(" or ", Scenes.Openable.Skip(1)) + "; the game's scenes are reached from " + Scenes.First);
			return 1;
		}
		// The scene must be loaded before loadedLevelName is read on the next line.
		Boot(scene);
		Console.WriteLine("scene " + Application.loadedLevelName + "  (type help for commands)");
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// A bad number or a missing argument throws here; the loop prints the exception and
			// reads the next line instead of ending.
			try { if (!Execute(line.Trim())) break; }
			catch (Exception e) { Console.WriteLine("! " + e); }
		}
		return 0;
	}

	/// <summary>What the engine does at launch: join the scenes and load the first one (or the
	/// one a developer opens, such as the editor's).</summary>
	public static void Boot(string scene = Scenes.First)
	{
		// The builder is installed before the first load; Scenes.Build returns false for a name it
		// has no builder for.
		EngineLoop.SceneBuilder = Scenes.Build;
		EngineLoop.LoadScene(scene);
	}

	/// <summary>
	/// Invariant culture, so "1.5" parses the same on any machine locale; text that is not a number
	/// throws FormatException, which Main prints.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false to quit.</summary>
	public static bool Execute(string line)
	{
		// Runs of spaces give no empty words, so "tap  10   20" works; tabs are not separators.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0])
		{
			case "quit": return false;
			case "help": Console.WriteLine(Help); break;
			// A bare "run" runs a single frame.
			case "run": EngineLoop.RunFrames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
			// Until's true or false is dropped here; "scene" shows where it stopped.
			case "until": Until(w[1], w.Length > 2 ? int.Parse(w[2]) : 600); break;
			// Key names match case-insensitively, so "escape" gives KeyCode.Escape; an unknown
			// name throws.
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Drain(); break;
			case "tap": Input.Tap(new Vector2(Num(w[1]), Num(w[2]))); Drain(); break;
			case "swipe":
				// Two words mean a direction from the middle, 200 pixels long: at 1280x720, "swipe
				// left" goes from (640,360) to (440,360).
				if (w.Length == 2) Input.Swipe(Center(), Center() + Direction(w[1]) * 200f);
				else Input.Swipe(new Vector2(Num(w[1]), Num(w[2])), new Vector2(Num(w[3]), Num(w[4])));
				Drain();
				break;
			case "click":
				// A first argument containing a dot is SCRIPT.METHOD, otherwise it names an
				// object: "click OptionUI.OnCredit" has no owner, while "click Panel
				// OptionUI.OnCredit" looks only on objects named Panel.
				string owner = w[1].Contains('.') ? null : w[1];
				string[] rest = w.Skip(owner == null ? 1 : 2).ToArray();
				// Words after SCRIPT.METHOD are joined back with single spaces into one argument.
				Console.WriteLine(Click(owner, rest[0], rest.Length > 1 ? string.Join(" ", rest.Skip(1)) : null));
				break;
			case "press": Console.WriteLine(Press(w[1], w.Length > 2 ? int.Parse(w[2]) : 0)); break;
			case "gui":
				// The press is queued, the frame below draws the GUI, and only then does
				// GUI.Dropped list the labels no drawn control matched.
				GUI.Press(string.Join(" ", w.Skip(1)));
				EngineLoop.Frame();
				foreach (string label in GUI.Dropped) Console.WriteLine("no on-screen control \"" + label + "\" (show lists them)");
				break;
			case "type": GUI.Type(int.Parse(w[1]), string.Join(" ", w.Skip(2))); EngineLoop.Frame(); break;
			case "show": Console.Write(Show(w.Length > 1 ? w[1] : null)); break;
			case "scene": Console.WriteLine(Application.loadedLevelName); break;
			default: Console.WriteLine("? " + w[0] + " (type help)"); break;
		}
		return true;
	}

	/// <summary>
	/// At 1280x720 this is (640,360).
	/// </summary>
	static Vector2 Center() { return new Vector2(Screen.width / 2f, Screen.height / 2f); }
	static Vector2 Direction(string d)
	{
		switch (d)
		{
			case "left": return new Vector2(-1, 0);
			case "right": return new Vector2(1, 0);
			case "up": return new Vector2(0, 1);
			// Any word other than left, right or up gives down.
			default: return new Vector2(0, -1);
		}
	}

	/// <summary>Runs the frames the queued input takes, and one more.</summary>
	static void Drain() { EngineLoop.RunFrames(Input.QueuedFrames + 1); }

	/// <summary>Runs frames until the scene is loaded; true when it is.</summary>
	public static bool Until(string scene, int maxFrames)
	{
		// Stops as soon as the scene is loaded; if it already is, no frame runs.
		for (int i = 0; i < maxFrames && Application.loadedLevelName != scene; i++) EngineLoop.Frame();
		return Application.loadedLevelName == scene;
	}

	/// <summary>Calls a public handler of an active scene script (on the named object, when one is
	/// named), as a wired uGUI Button would; a button there that is not interactable refuses.</summary>
	public static string Click(string owner, string target, string arg)
	{
		// Target must hold a dot; with none, parts[1] below throws and Main prints it.
		string[] parts = target.Split('.');
		// The first active object, in SceneObjects order, whose scripts include one whose short
		// type name equals the script part wins.
		MonoBehaviour script = EngineLoop.SceneObjects.Where(g => g.activeInHierarchy && (owner == null || g.name == owner))
			.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(m => m.GetType().Name == parts[0]);
		if (script == null) return "no active " + parts[0];
		// Any active Button on the script's object or under it that is not interactable blocks the
		// call, whichever button that is.
		if (script.GetComponentsInChildren<Button>().Any(b => !b.interactable)) return "not interactable: " + script.name;
		// Only public methods count, inherited ones too; among overloads, the one taking no
		// parameter is chosen when there is no argument, and the one taking one parameter when
		// there is.
		MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
		if (method == null) return "no " + target;
		// The argument text is converted to the parameter's type with invariant culture, e.g. "3"
		// to an int 3; text that will not convert throws.
		object[] values = arg == null ? null : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		method.Invoke(script, values);
		// One frame runs so the handler's effects show before the reply.
		EngineLoop.Frame();
		return "clicked " + target;
	}

	/// <summary>Taps a uGUI button: its onClick listeners run if it is interactable.</summary>
	public static string Press(string name, int index)
	{
		// The index counts only active objects of exactly that name that carry a Button, so "press
		// closeButton 1" is the second such button.
		Button button = EngineLoop.SceneObjects.Where(g => g.activeInHierarchy && g.name == name)
			.Select(g => g.GetComponent<Button>()).Where(b => b != null).ElementAtOrDefault(index);
		if (button == null) return "no active button " + name;
		if (!button.interactable) return "not interactable: " + name;
		button.Press();
		EngineLoop.Frame();
		return "pressed " + name;
	}

	/// <summary>The scene's objects, indented by parent, with what they show.</summary>
	public static string Show(string filter)
	{
		StringBuilder sb = new StringBuilder();
		// Walks down from each root object, so every object is printed once under its parent.
		foreach (GameObject go in EngineLoop.SceneObjects.Where(g => g.transform.parent == null)) Describe(go, 0, filter, sb);
		// The @N printed here is the number "gui @N" accepts.
		for (int i = 0; i < GUI.Drawn.Count; i++) sb.AppendLine("gui @" + i + " " + GUI.Drawn[i]);
		return sb.ToString();
	}

	static void Describe(GameObject go, int depth, string filter, StringBuilder sb)
	{
		// The filter is a case-sensitive substring of the object's name.
		bool shown = filter == null || go.name.Contains(filter);
		if (shown)
		{
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				// Every object has a Transform, so listing it would add nothing.
				if (c is Transform) continue;
				string what = c.GetType().Name;
				// The branches are tried in order, and each component gets at most one extra
				// detail.
				if (c is Text) what += " \"" + ((Text)c).text + "\"";
				else if (c is Image && ((Image)c).sprite != null) what += " " + ((Image)c).sprite.name;
				else if (c is tk2dSpriteAnimator && ((tk2dSpriteAnimator)c).CurrentClip != null) what += " " + ((tk2dSpriteAnimator)c).CurrentClip.name;
				else if (c is tk2dTextMesh) what += " \"" + ((tk2dTextMesh)c).text + "\"";
				else if (c is AudioSource)
				{
					AudioSource a = (AudioSource)c;
					// For example "AudioSource (no clip) volume 1", with " playing" added while it
					// plays.
					what += string.Format(CultureInfo.InvariantCulture, " {0} volume {1:0.##}{2}", a.clip == null ? "(no clip)" : a.clip.name, a.volume, a.isPlaying ? " playing" : "");
				}
				else if (c is Button && !((Button)c).interactable) what += " (not interactable)";
				else if (c is Behaviour && !((Behaviour)c).enabled) what += " (off)";
				parts.Add(what);
			}
			Vector3 p = go.transform.position;
			// Two spaces of indent per level; "(inactive)" reads activeSelf, so a child under an
			// inactive parent is not marked.
			sb.Append(new string(' ', depth * 2)).Append(go.name).Append(go.activeSelf ? "" : " (inactive)")
				.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##},{1:0.##})", p.x, p.y))
				.Append(parts.Count > 0 ? " [" + string.Join(", ", parts) + "]" : "").AppendLine();
		}
		// Once an object matches, its whole subtree is printed unfiltered; an object that does not
		// match still passes the filter down, so deeper matches print at their own depth.
		foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, shown ? null : filter, sb);
	}
}
