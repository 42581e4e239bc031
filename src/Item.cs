/*
 * Drives one interactive prop: a tap action that either plays a one-shot sound with vibration and
 * a cooldown, or toggles a looping sound and animation, plus a second looping action that scrolls
 * a ground texture. Each frame it advances the cooldown, scrolls the ground while scrolling is on,
 * and polls the linked press buttons. Holding all the buttons starts the second action, and
 * releasing one stops it. SoundPlayer addresses the looping sounds by the keys "action1Sound" and
 * "action2Sound", so every start, pitch and stop call must use the same key.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public AudioClip action1Sound;
	public AudioClip action2Sound;
	public bool action1Loop;
	public SpriteAnimation action1Animation;
	public UITexture groundTexture;
	public bool groundAutoScroll;
	public float scrollSpeed = 1;
	public float actionTimer;
	public PressButton[] pressButtons;

	private bool canShoot = true;
	private float tmpActionDelay;
	private bool groundScroll;
	private bool pressedAllButtons;
	private bool action1Played;
	private bool action2Played;
	private GameScript gs;

	private void Awake() {
		gs = GameScript.Instance;
	}

	// Runs on each activation, so a reopened level restarts the loop that ResetLevel stopped.
	void OnEnable () {
		if(groundAutoScroll) {
			PlayAction2();
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckAction();
		AnimateGround();
		CheckPressButtons();
	}

	void CheckAction() {
		// The delay keeps counting while canShoot is true. It is zeroed when the item fires and
		// when it re-arms.
		tmpActionDelay += Time.deltaTime;
		if(!canShoot && tmpActionDelay >= actionTimer) {
			canShoot = true;
			tmpActionDelay = 0;
		}
	}

	void CheckPressButtons() {
		pressedAllButtons = true;
		// With an empty pressButtons array the flag stays true, so the second action starts once
		// and then stays on.
		foreach(PressButton button in pressButtons) {
			if(button.pressed == false) {
				pressedAllButtons = false;
				// Releasing any button while the ground scrolls toggles the second action off,
				// which also stops the scroll.
				if(groundScroll) {
					PlayAction2();
				}
				break;
			}
		}
		if(pressedAllButtons == true && action2Played == false) {
			PlayAction2();
		}
	}

	void AnimateGround() {
		if(groundAutoScroll || groundScroll) {
			Rect tmpUvRect = groundTexture.uvRect;
			// The V offset grows by 0.3 per second at speed 1, so it reaches 1 and snaps back to 0
			// after about 3.3 seconds; negative speeds wrap at -1 instead.
			tmpUvRect.y += Time.deltaTime * 0.3f * scrollSpeed;
			if(tmpUvRect.y <= -1 || tmpUvRect.y >= 1) {
				tmpUvRect.y = 0;
			}
			groundTexture.uvRect = tmpUvRect;
		}
	}

	public void SetGroundSpeed(int newSpeed) {
		scrollSpeed = newSpeed;
		// Pitch rises a tenth per speed step: speed 3 gives pitch 1.3.
		SoundPlayer.Instance.SetLoopPitch(1 + scrollSpeed / 10, "action2Sound");
	}

	public void SetGroundTexture(Texture2D newTexture) {
		groundTexture.mainTexture = newTexture;
	}

	public void PlayAction1() {
		if(action1Loop == false) {
			// In one-shot mode a tap is ignored until CheckAction re-arms after actionTimer
			// seconds.
			if(canShoot == true) {
				Handheld.Vibrate();
				SoundPlayer.Instance.PlaySound(action1Sound);
				canShoot = false;
				tmpActionDelay = 0;
			}
		}
		else {
			// In loop mode each call flips between starting and stopping the loop.
			action1Played = !action1Played;

			if(action1Played == true) {
				SoundPlayer.Instance.PlayLoopSound(action1Sound, 0, "action1Sound");
				if(action1Animation) {
					action1Animation.Play();
				}
			}
			else {
				SoundPlayer.Instance.StopLoopSound("action1Sound");
				if(action1Animation) {
					action1Animation.Stop();
				}
			}
		}
	}

	public void PlayAction2() {
		action2Played = !action2Played;

		if(action2Played == true) {
			SoundPlayer.Instance.PlayLoopSound(action2Sound, 0, "action2Sound");
			SoundPlayer.Instance.SetLoopPitch(1 + scrollSpeed / 10, "action2Sound");
			// An auto-scrolling ground scrolls whatever this flag says, so the flag is only set or
			// cleared for manual scrolling.
			if(groundAutoScroll == false) {
				groundScroll = true;
			}
		}
		else {
			SoundPlayer.Instance.StopLoopSound("action2Sound");
			if(groundAutoScroll == false) {
				groundScroll = false;
			}
		}
	}

	public void ResetLevel() {
		SoundPlayer.Instance.StopLoopSound("action1Sound");
		SoundPlayer.Instance.StopLoopSound("action2Sound");
		action1Played = false;
		action2Played = false;
		canShoot = true;
		tmpActionDelay = 0;
		if(action1Animation) {
			action1Animation.Stop();
		}
		groundScroll = false;
		Rect tmpUvRect = groundTexture.uvRect;
		tmpUvRect.y = 0;
		groundTexture.uvRect = tmpUvRect;
		scrollSpeed = 1;
		foreach(PressButton button in pressButtons) {
			button.pressed = false;
		}
	}
}
