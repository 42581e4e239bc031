using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Instance fields, the engine's scene and PlayerPrefs are shared: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes and drives them with its typed commands.
/// </summary>
public abstract class SceneTest {

	readonly StringWriter output = new StringWriter ();

	protected void Start (string scene, params (string key, int value)[] prefs) {
		PlayerPrefs.DeleteAll ();
		foreach ((string key, int value) in prefs)
			PlayerPrefs.SetInt (key, value);
		Restart (scene);
	}

	protected void Restart (string scene) {
		Console.SetOut (output);
		Example.Start (scene);
	}

	protected static void Do (params string[] commands) {
		foreach (string command in commands)
			Example.Run (command);
	}

	// What was printed since the last call.
	protected string Said () {
		string said = output.ToString ();
		output.GetStringBuilder ().Clear ();
		return said;
	}

	protected static bool Shown (string name) { return GameObject.Find (name) != null; }

	protected static T Get<T> (string name) { return GameObject.Find (name).GetComponent<T> (); }

	protected static string Text (string name) { return Get<UILabel> (name).text; }

	protected static string Sprite (string name) { return Get<UI2DSprite> (name).sprite2D.name; }

	protected static float GroundY () { return Get<UITexture> ("Ground").uvRect.y; }

	protected static AudioSource Loop (string clip) {
		return Engine.Active ().OfType<AudioSource> ().FirstOrDefault (a => a.isPlaying && a.clip.name == clip);
	}
}
