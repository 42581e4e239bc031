using UnityEngine;

/// <summary>
/// Cycles the frames of the UI2DSprite on its object while playing. Stop goes back to the first
/// frame.
/// </summary>
public class SpriteAnimation : MonoBehaviour {

	public Sprite[] frames;
	public float frameTime = 0.1f;
	public bool playOnStart;

	private bool playing;
	private int frameIndex;
	private float frameTimer;

	void Start () {
		if (playOnStart)
			Play ();
	}

	void Update () {
		if (playing) {
			frameTimer += Time.deltaTime;
			if (frameTimer >= frameTime) {
				frameTimer -= frameTime;
				ShowFrame ((frameIndex + 1) % frames.Length);
			}
		}
	}

	public void Play () {
		playing = true;
	}

	public void Stop () {
		playing = false;
		frameTimer = 0;
		ShowFrame (0);
	}

	void ShowFrame (int index) {
		frameIndex = index;
		GetComponent<UI2DSprite> ().sprite2D = frames [frameIndex];
	}
}
