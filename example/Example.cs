/*
 * Drives the game from the console. Main boots a scene, the first argument or else "menu", and
 * then passes each input line to Run until Engine.quit is set or input ends. Start registers the
 * two scene builders the first time it is called, then boots the named scene. Run turns the first
 * word into an action. It sends an NGUI message to a named object through Touch, runs frames
 * directly, or prints the active state through Show. Each action that changes the game advances at
 * least one frame.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part: starts a scene and turns typed commands into the input Unity and NGUI give.
/// </summary>
public static class Example {

	public static void Main (string[] args) {
		Start (args.Length > 0 ? args [0] : "menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Run (line);
		Engine.Quit ();
	}

	public static void Start (string scene) {
		// Registered once only, so a later Start adds no duplicates. A scene's index is its order
		// here: "menu" is 0 and "runner" is 1.
		if (Engine.scenes.Count == 0) {
			Engine.scenes.Add (("menu", Scenes.Menu));
			Engine.scenes.Add (("runner", Scenes.Runner));
		}
		Engine.Boot (scene);
	}

	public static void Run (string line) {
		// Split into at most two parts, so the argument keeps its inner spaces: "click Play
		// Button" looks for an object named "Play Button".
		string[] words = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words [1].Trim () : "";
		float seconds;
		switch (words.Length == 0 ? "" : words [0]) {
		case "":
			break;
		case "click":
			Touch (argument, "OnClick", null);
			break;
		case "press":
			Touch (argument, "OnPress", true);
			break;
		case "release":
			Touch (argument, "OnPress", false);
			break;
		case "back":
			// Escape for one frame, then a frame for a scene that it loads to start.
			Engine.escape = true;
			Engine.Frame ();
			Engine.Frame ();
			break;
		case "wait":
			if (!float.TryParse (argument, out seconds))
				goto default;
			// At 60 frames a second, "wait 0.5" runs 30 frames. An argument that doesn't parse
			// goes to the unknown-command message.
			for (int frame = 0; frame < Math.Round (seconds * 60); frame++)
				Engine.Frame ();
			break;
		case "show":
			Show ();
			break;
		case "quit":
			Engine.Quit ();
			break;
		default:
			Console.WriteLine ("Unknown command: " + line.Trim ());
			break;
		}
	}

	// NGUI reaches an active object only through an enabled collider, within a frame.
	static void Touch (string name, string message, object value) {
		GameObject target = GameObject.Find (name);
		Collider collider = target == null ? null : target.GetComponent<Collider> ();
		if (target == null)
			Console.WriteLine ("No active object named " + name);
		else if (collider == null || !collider.enabled)
			Console.WriteLine (name + " isn't clickable");
		else {
			// Engine.Send passes the value only to a method with a parameter, so OnClick gets
			// nothing and OnPress gets true or false. The following frame lets the handlers'
			// effects run.
			collider.SendMessage (message, value);
			Engine.Frame ();
		}
	}

	static void Show () {
		string clickable = "";
		foreach (Component c in Engine.Active ()) {
			// Each component prints through the first branch its type fits. Sprites print only
			// while they show a sprite or a partial fill, so blank, full sprites add nothing.
			if (c is UILabel label)
				Console.WriteLine (c.name + ": \"" + label.text + "\"");
			else if (c is UI2DSprite sprite && sprite.enabled && (sprite.sprite2D != null || sprite.fillAmount != 1))
				Console.WriteLine (c.name + ":" + (sprite.sprite2D != null ? " sprite " + sprite.sprite2D.name : "") + (sprite.fillAmount != 1 ? " fill " + sprite.fillAmount.ToString ("0.00") : ""));
			else if (c is UITexture texture)
				Console.WriteLine (c.name + ": texture " + texture.mainTexture?.name + " uv " + texture.uvRect);
			else if (c is Camera camera)
				Console.WriteLine (c.name + ": camera rect " + camera.rect + " size " + camera.orthographicSize.ToString ("0.##"));
			else if (c is AudioSource source && source.isPlaying)
				Console.WriteLine ("Loop playing: " + source.clip.name + " pitch " + source.pitch + " volume " + source.volume);
			else if (c is Collider collider && collider.enabled) {
				// Instantiate appends "(Clone)" to copies, so spawned objects report their
				// position instead of joining the clickable list.
				if (c.name.EndsWith ("(Clone)"))
					Console.WriteLine (c.name + " at " + c.transform.localPosition);
				else if (c.GetComponent<Button> () || c.GetComponent<PressButton> () || c.GetComponent<OpenUrl> () || c.GetComponent<LoadIndexLevel> ())
					clickable += " " + c.name;
			}
		}
		Console.WriteLine ("Clickable:" + clickable);
	}
}

/// <summary>
/// NGUI's UIButton: a click calls one project method.
/// </summary>
public class Button : MonoBehaviour {

	public Action onClick;

	void OnClick () {
		onClick ();
	}
}
