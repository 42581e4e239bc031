using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays one-shot sounds, and looping sounds on one AudioSource per key.
/// </summary>
public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;

	private AudioSource soundSource;
	private Dictionary<string, AudioSource> loopSources = new Dictionary<string, AudioSource> ();

	void Awake () {
		Instance = this;
		soundSource = gameObject.AddComponent<AudioSource> ();
	}

	public void PlaySound (AudioClip clip) {
		soundSource.PlayOneShot (clip);
	}

	/// <summary>
	/// Playing a key again reuses its AudioSource, so a key never has two loops.
	/// </summary>
	public void PlayLoopSound (AudioClip clip, float delay, string key) {
		AudioSource source;
		if (!loopSources.TryGetValue (key, out source)) {
			source = gameObject.AddComponent<AudioSource> ();
			source.loop = true;
			loopSources [key] = source;
		}
		source.clip = clip;
		source.PlayDelayed (delay);
	}

	public void StopLoopSound (string key) {
		AudioSource source;
		if (loopSources.TryGetValue (key, out source))
			source.Stop ();
	}

	public void SetLoopPitch (float pitch, string key) {
		AudioSource source;
		if (loopSources.TryGetValue (key, out source))
			source.pitch = pitch;
	}

	public void SetLoopVolume (float volume) {
		foreach (AudioSource source in loopSources.Values)
			source.volume = volume;
	}
}
