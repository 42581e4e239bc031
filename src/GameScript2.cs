/*
 * Runs the game through one static instance: it scrolls the ground texture, keeps the score, and
 * moves through levels as the score passes the thresholds in scoreForOpenLevels. Each frame while
 * isStart is true, the ground scrolls at gameSpeed and CheckScore tests the next threshold.
 * Passing a threshold switches the ground texture and the active spawner, and passing the last one
 * ends in Win. GameOver and Win both cap and save the best score, show the result screen, swap the
 * looping sound for a one-shot sound, clear isStart and save player data.
 */
using UnityEngine;

public class GameScript2 : MonoBehaviour
{
    public static GameScript2 Instance;

	private UI ui;
	public bool isStart = true;
	public int videoRewardAmount = 300;

	public GameObject gameContainer;
	public GameObject selectContainer;

	public int indexLevel = 0;
	public float gameSpeed = 10f;
	public UITexture groundTexture;
	public Texture[] levelTextures;
	public SimpleSpawner levelSpawner;
	public SimpleSpawner[] listLevelSpawner;

	public AudioClip gameOverSound;
	public AudioClip winSound;
	public AudioClip changeScoreSound;
	public AudioClip drivingLoopSound;

	public float incaseSpeed = 0f;
	public int playerScore = 0;
	public int playerBestScore = 0;
	public int[] scoreForOpenLevels;

	void Awake () {
		Instance = this;
		playerBestScore = Settings.GetBestScore ();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () {
		ui = UI.Instance;
		ui.UpdateScoreLabel(playerScore);

		selectContainer.SetActive (true);
		gameContainer.SetActive (false);
	}

	void Update () {
		AnimateGround ();
		CheckScore ();
	}

	public void VideoReward() {
		PlayerModes.Instance.AddGold (videoRewardAmount);
	}

	void AnimateGround () {
		if (isStart) {
			Rect currentRect = groundTexture.uvRect;

			// The offset grows by gameSpeed / 2 per second and resets to 0 once it reaches ±1. For
			// example, at gameSpeed 10 it advances 5 per second, about 0.083 per frame at 60 fps,
			// so it resets roughly every 12 frames.
			currentRect.y += Time.deltaTime * gameSpeed * 0.5f;

			if (currentRect.y <= -1 || currentRect.y >= 1)
				currentRect.y = 0;
			
			groundTexture.uvRect = currentRect;

		}
	}

	/// <summary>
	/// The score never drops below 0. A zero change still refreshes the label but plays no sound.
	/// </summary>
	public void ChangeScore (int value) {
		playerScore += value;

		if (playerScore < 0)
			playerScore = 0;

		ui.UpdateScoreLabel (playerScore);
		if(value != 0)
			SoundPlayer.Instance.PlaySound (changeScoreSound);
	}

	public void GameOver () {

		CheckBestScore ();

		ui.ShowResult();
		ui.ShowGameOver();

		SoundPlayer.Instance.StopLoopSound(string.Empty);
		SoundPlayer.Instance.PlaySound (gameOverSound);

		isStart = false;
		PlayerModes.Instance.DataSave ();
	}

	public void Win () {

		CheckBestScore ();

		ui.ShowResult();
		ui.ShowWin();

		SoundPlayer.Instance.StopLoopSound(string.Empty);
		SoundPlayer.Instance.PlaySound (winSound);

		isStart = false;
		PlayerModes.Instance.DataSave ();
	}

	public void OpenNewLevel () {
		groundTexture.mainTexture = levelTextures [indexLevel];

		levelSpawner = listLevelSpawner [indexLevel];

		// Every spawner is disabled first, so only the one for the new level stays enabled.
		foreach(SimpleSpawner ss in listLevelSpawner)
			ss.enabled = false;

		levelSpawner.enabled = true;

		SoundPlayer.Instance.PlayLoopSound (drivingLoopSound, 0f, string.Empty);

	}

	void CheckBestScore () {
		// The score is capped at the last threshold before it is compared with the best. For
		// example, thresholds {0, 100, 300} turn a score of 350 into 300.
		if (playerScore > scoreForOpenLevels [scoreForOpenLevels.Length - 1])
			playerScore = scoreForOpenLevels [scoreForOpenLevels.Length - 1];
		
		// A new best is written through Settings only; playerBestScore itself keeps the value read
		// in Awake.
		if (playerScore > playerBestScore)
			Settings.SaveNewBestScore (playerScore);
	}

	void CheckScore () {
		if (isStart) {
			// Using thresholds {0, 100, 300}, a score of 100 moves indexLevel to 1 and opens level
			// 1. A score of 300 moves it to 2, which is the last index, so Win runs instead and
			// its clearing of isStart stops further checks.
			if (playerScore >= scoreForOpenLevels [indexLevel + 1]) {
				indexLevel++;

				if (indexLevel != scoreForOpenLevels.Length - 1)
					OpenNewLevel ();
				else
					Win ();
			}
		}
	}

	public void ChangeSpeed () {
		// The speed is multiplied, so repeated calls compound.
		gameSpeed = gameSpeed * PlayerModes.Instance.speedFactor;
	}

	public void ShowBanner () {
		if( AdMob.Instance )
			AdMob.Instance.ShowInterstitialBanner();
	}
}
