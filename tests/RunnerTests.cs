/*
 * Drives the runner scene through level select, lanes, scrolling, obstacles, power-ups, the shop,
 * the video reward, the banner, coin frames and the viewport camera. Run starts level 0 with every
 * spawner slowed to a 1000 interval, so that nothing spawns by itself. Drop then places a named
 * prefab where a test needs it, at a set height above the player. Tests read printed output
 * through Said and reload through Restart, which keeps PlayerPrefs, so they can check what was
 * saved.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class RunnerTests : SceneTest {

	// Starts the run at a level, with the spawners held back so that a test drops what it needs.
	void Run (params (string, int)[] prefs) {
		Start ("runner", prefs);
		Do ("click Level0");
		// An interval of 1000 keeps each spawner quiet for the few seconds a test runs.
		foreach (SimpleSpawner spawner in GameScript2.Instance.listLevelSpawner)
			spawner.spawnInterval = 1000;
		Do ("wait 0.1");
	}

	// Puts a prefab in the player's lane, this many pixels above the player, as a spawner would.
	static GameObject Drop (string prefab, float above) {
		// The prefab is taken from spawner 2's list by name, and First throws if no prefab has
		// that name.
		GameObject drop = (GameObject)Object.Instantiate (GameScript2.Instance.listLevelSpawner [2].prefabs.First (p => p.name == prefab));
		// Parenting under Track comes before setting localPosition, so the offset above the player
		// is given in Track's space.
		drop.transform.parent = GameObject.Find ("Track").transform;
		drop.transform.localPosition = Get<PlayerMove> ("Player").transform.localPosition + new Vector3 (0, above);
		return drop;
	}

	[Fact]
	public void LevelSelectOpensLevelsBelowTheBestScoreAndStartsTheRunThere () {
		// A best score of 15 opens Level1 but not Level2. Level1 then starts at score 10 and speed
		// 2.5, on road1, with only spawner 1 enabled.
		Start ("runner", ("BestScore", 15));
		Assert.Equal ("levelON", Sprite ("Level1"));
		Assert.Equal ("levelOFF", Sprite ("Level2"));
		Do ("click Level2");
		Assert.Contains ("Level2 isn't clickable", Said ());

		Do ("click Level1");
		Assert.False (Shown ("LevelSelect"));
		Assert.Equal ("10", Text ("Score"));
		Assert.Equal (2.5f, GameScript2.Instance.gameSpeed);
		Assert.Equal ("road1", Get<UITexture> ("Ground").mainTexture.name);
		Assert.Equal (new[] { false, true, false }, GameScript2.Instance.listLevelSpawner.Select (s => s.enabled));
		Assert.NotNull (Loop ("driving"));
	}

	[Fact]
	public void TheRunScrollsMovesSpawnsDownToTheDestroyerAndKeepsThePlayerInItsLanes () {
		Start ("runner");
		// Two lefts reach -150, and three rights later stop at 150, so the lanes are -150, 0 and
		// 150, and moving past the edge is ignored.
		Do ("click Level0", "click Left", "click Left");
		Assert.Equal (-150, Get<PlayerMove> ("Player").transform.localPosition.x);
		// With Spawn2 as the only spawn point, the single Obstacle found after 1.05 s sits in the
		// 150 lane.
		GameScript2.Instance.listLevelSpawner [0].spawnPoints = new[] { GameObject.Find ("Spawn2").transform };
		Do ("wait 1.05");
		Transform spawned = Engine.Active ().OfType<Obstacle> ().Single ().transform;
		Vector3 start = spawned.localPosition;
		float ground = GroundY ();
		Do ("wait 0.5");
		// Over 0.5 s the ground's uv moves 0.5, and over 1 s in total the obstacle falls 200
		// pixels.
		Assert.Equal (ground + 0.5f, GroundY (), 2);
		Do ("wait 0.5");
		Assert.Equal (150, spawned.localPosition.x);
		Assert.Equal (start.y - 200, spawned.localPosition.y, 1);

		// Right is ignored while the player is in the air, and the sprite changes until the player
		// lands.
		Do ("click Jump", "click Right", "wait 0.2");
		Assert.Equal (-150, Get<PlayerMove> ("Player").transform.localPosition.x);
		Assert.NotEqual ("player", Sprite ("Player"));
		Do ("wait 1", "click Right", "click Right", "click Right");
		Assert.Equal ("player", Sprite ("Player"));
		Assert.Equal (150, Get<PlayerMove> ("Player").transform.localPosition.x);
		Do ("wait 2.5");
		// Unity's bool conversion is false once the destroyer has removed the obstacle.
		Assert.False (spawned);
	}

	[Fact]
	public void ObstaclesActByTheirTypeAndWhetherThePlayerIsInTheAir () {
		Run ();
		Drop ("ScoreLine", 70);
		Do ("wait 0.2");
		// A ScoreLine adds 5. A Small hit on the ground then brings the score to 0, and a second
		// hit leaves it at 0.
		Assert.Equal ("5", Text ("Score"));
		Drop ("Small", 70);
		Do ("wait 0.8");
		Assert.Equal ("0", Text ("Score"));
		Drop ("Small", 70);
		Do ("wait 0.8");
		Assert.Equal ("0", Text ("Score"));

		// Jumping over a Small scores 1. A Medium placed at 230 is met while the player is still
		// in the air and scores 1 more.
		Do ("click Jump");
		Drop ("Small", 70);
		Do ("wait 1.2");
		Assert.Equal ("1", Text ("Score"));
		Do ("click Jump");
		Drop ("Medium", 230);
		Do ("wait 1.1");
		Assert.True (Get<PlayerMove> ("Player").inAir);
		Do ("wait 0.5");
		Assert.False (Get<PlayerMove> ("Player").inAir);
		Assert.Equal ("2", Text ("Score"));

		Drop ("Coin", 70);
		Do ("wait 0.2");
		Assert.Equal ("1", Text ("Gold"));
		Assert.Contains ("Sound: coin", Said ());
		Assert.False (Shown ("GameOver"));
		Drop ("Medium", 70);
		Do ("wait 0.2");
		Assert.True (Shown ("GameOver"));
	}

	[Fact]
	public void ThresholdsOpenLevelsAndTheRunEndsWithTheResultAndTheBestSaved () {
		Run ();
		// Reaching 12 switches to road1 and enables spawner 1. A Big ends the run even during a
		// jump, and gold is saved as 0.
		GameScript2.Instance.ChangeScore (12);
		Do ("wait 0.1");
		Assert.Equal ("road1", Get<UITexture> ("Ground").mainTexture.name);
		Assert.True (GameScript2.Instance.listLevelSpawner [1].enabled);
		Do ("click Jump");
		Drop ("Big", 70);
		Do ("wait 0.2");
		Assert.True (Shown ("GameOver"));
		Assert.Equal ("12", Text ("ResultScore"));
		Assert.Equal ("12", Text ("ResultBest"));
		Assert.Null (Loop ("driving"));
		Assert.Equal (0, PlayerPrefs.GetInt ("gold", -1));

		Restart ("runner");
		Do ("click Level1");
		// Level1 starts at 10, so 10 + 100 would be 110, yet Win expects 60 for both the result
		// and the best.
		GameScript2.Instance.ChangeScore (100);
		Do ("wait 0.1");
		Assert.True (Shown ("Win"));
		Assert.Equal ("60", Text ("ResultScore"));
		Assert.Equal ("60", Text ("ResultBest"));
		Assert.Equal (60, Settings.GetBestScore ());
	}

	[Fact]
	public void PowerUpsSpendACountEachAndStackTheirTimers () {
		Run (("ImmortalCount", 2), ("turboCount", 1), ("doubleGoldCount", 1), ("ammoCount", 1));
		// The shot Small scores 2 and spends the one ammo, so the sprite turns off and Shoot is no
		// longer clickable.
		Do ("click Shoot");
		Drop ("Small", 300);
		Do ("wait 0.5");
		Assert.Equal ("2", Text ("Score"));
		Assert.Equal ("0", Text ("AmmoCount"));
		Assert.Equal ("ammoOff", Sprite ("Ammo"));
		Do ("click Shoot");
		Assert.Contains ("Shoot isn't clickable", Said ());

		Do ("click DoubleGold");
		Drop ("Coin", 70);
		// Turbo raises the speed from 2 to 4 and shows 4.8 after 0.2 s, so it lasts 5 s.
		// DoubleGold makes one coin worth 2.
		Do ("click Turbo", "wait 0.2");
		Assert.Equal ("2", Text ("Gold"));
		Assert.Equal (4, GameScript2.Instance.gameSpeed);
		Assert.Equal ("4.8", Text ("TurboTimer"));
		Do ("wait 5");
		Assert.Equal (2, GameScript2.Instance.gameSpeed);
		Assert.Equal ("", Text ("TurboTimer"));

		// Two Immortal clicks stack to 10 s, read as 9.9 after 0.1 s, with the fill near 2. A Big
		// hit then scores 2 instead of ending the run.
		Do ("click Immortal", "click Immortal", "wait 0.1");
		Assert.True (Get<UI2DSprite> ("Shield").enabled);
		Assert.Equal ("0", Text ("ImmortalCount"));
		Assert.Equal ("9.9", Text ("ImmortalTimer"));
		Assert.InRange (Get<UI2DSprite> ("ImmortalFill").fillAmount, 1.9f, 2);
		Do ("click Immortal");
		Assert.Contains ("Immortal isn't clickable", Said ());
		Drop ("Big", 70);
		Do ("wait 0.2");
		Assert.Equal ("4", Text ("Score"));
		Assert.False (Shown ("GameOver"));
	}

	[Fact]
	public void TheShopPausesSellsWhatIsAffordableUpToTheMaxAndIsSaved () {
		Run (("gold", 10), ("ammoCount", 2));
		Do ("click OpenShop");
		float ground = GroundY ();
		Do ("wait 0.5");
		// Opening the shop pauses the scroll and mutes the driving loop.
		Assert.Equal (ground, GroundY ());
		Assert.Equal (0, Loop ("driving").volume);

		Do ("click BuyAmmo");
		// Ammo bought to 3 shows AmmoMax, and the next BuyAmmo isn't clickable. The purchases
		// spend all 10 gold, and DoubleGold becomes unaffordable.
		Assert.Equal ("3 x", Text ("AmmoBought"));
		Assert.True (Get<UI2DSprite> ("AmmoMax").enabled);
		Do ("click BuyAmmo", "click BuyImmortal", "click BuyTurbo", "click BuyTurbo", "click BuyDoubleGold", "wait 0.1");
		Assert.Equal ("0", Text ("ShopGold"));
		Assert.Equal ("2 x", Text ("TurboBought"));
		string said = Said ();
		Assert.Contains ("BuyAmmo isn't clickable", said);
		Assert.Contains ("BuyDoubleGold isn't clickable", said);
		Assert.Equal ("closed", Sprite ("BuyDoubleGold"));

		Do ("click CloseShop", "wait 0.1");
		Assert.True (GroundY () > ground);
		Assert.Equal (1, Loop ("driving").volume);
		Do ("quit");
		Restart ("runner");
		Do ("click Level0", "wait 0.1");
		// After quit and Restart, each count matches what was bought: gold 0, Immortal 1, Turbo 2,
		// DoubleGold 0, Ammo 3.
		Assert.Equal (new[] { "0", "1", "2", "0", "3" }, new[] { "Gold", "ImmortalCount", "TurboCount", "DoubleGoldCount", "AmmoCount" }.Select (Text));
	}

	[Fact]
	public void TheVideoRewardGivesGoldOnceAnHourAcrossRestarts () {
		Run ();
		Do ("click VideoReward");
		Assert.True (Shown ("Dialog"));
		Do ("click Yes", "wait 0.1");
		Assert.Equal ("300", Text ("Gold"));
		Assert.InRange (Get<UI2DSprite> ("VideoFill").fillAmount, 0, 0.01f);
		Do ("click VideoReward");
		Assert.False (Shown ("Dialog"));
		// Shortening the interval and sleeping 20 ms in real time makes the reward available
		// again, and a second claim brings gold to 600.
		Get<TimeBasedItem> ("VideoReward").timeBetweenOperations = 0.01f;
		Thread.Sleep (20);
		Do ("wait 0.1", "click VideoReward", "click Yes", "wait 0.1");
		Assert.Equal ("600", Text ("Gold"));

		// The reload brings back the scene's interval, and the last claim is kept, so the dialog
		// stays closed.
		Restart ("runner");
		Do ("click Level0", "wait 0.1", "click VideoReward");
		Assert.False (Shown ("Dialog"));
		Assert.Equal ("600", Text ("Gold"));
	}

	[Fact]
	public void TheBannerAsksForAnInterstitial () {
		Start ("runner");
		Do ("click Banner");
		Assert.Contains ("Interstitial ad shown", Said ());
	}

	[Fact]
	public void CoinsShowTheSameFrame () {
		Run ();
		UI2DSprite first = Drop ("Coin", 400).GetComponent<UI2DSprite> ();
		Do ("click Left");
		UI2DSprite second = Drop ("Coin", 500).GetComponent<UI2DSprite> ();
		// The lambda runs only when Count enumerates seen, so the twelve waits happen there. The
		// two coins are placed at different times and in different lanes, yet share a sprite every
		// frame, and that sprite changes across the frames.
		var seen = Enumerable.Range (0, 12).Select (frame => {
			Do ("wait 0.02");
			Assert.Same (first.sprite2D, second.sprite2D);
			return first.sprite2D.name;
		}).Distinct ();
		Assert.True (seen.Count () > 1);
	}

	[Fact]
	public void TheViewportCameraFollowsItsCorners () {
		Start ("runner");
		// Moving the top-left corner to (-640, 360) keeps the right edge at 0.25 + 0.5 = 0.75 and
		// the bottom at 0.25, so the rect becomes x 0, width 0.75, height 0.75.
		Assert.Equal ("(0.25, 0.25, 0.5, 0.5)", Get<Camera> ("ViewportCamera").rect.ToString ());
		GameObject.Find ("ViewTopLeft").transform.localPosition = new Vector3 (-640, 360);
		Do ("wait 0.02");
		Assert.Equal ("(0, 0.25, 0.75, 0.75)", Get<Camera> ("ViewportCamera").rect.ToString ());
		Assert.Equal (2.7f, Get<Camera> ("ViewportCamera").orthographicSize, 3);
	}
}
