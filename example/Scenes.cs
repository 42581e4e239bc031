/*
 * Builds the two scenes as object trees in code and sets each script's fields the way a scene file
 * would. Engine runs a builder with loading set, so nothing is woken until the whole tree exists.
 * Menu builds the toy box: two three-item carousels with arrow buttons, and three hidden toy
 * objects whose buttons call GameScript. Runner builds the lane runner: HUD and result panel, a
 * three-lane track, prefabs under an inactive holder, one spawner per level, player modes, a shop
 * and a viewport camera. Both start from Common, and every object is made by Obj, which Add, Box,
 * Button, Label and Panel build on.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The two scenes, built in code with their fields wired as the inspector would. Positions are in
/// pixels under a UI root scaled 0.01, as NGUI's is, so gameSpeed is in world units a second.
/// </summary>
public static class Scenes {

	public static void Runner () {
		Transform root = Common ();

		UI ui = Add<UI> ("UI", root);
		ui.scoreLabel = Label ("Score", root);
		ui.resultPanel = Panel ("Result", root, false);
		ui.resultScoreLabel = Label ("ResultScore", ui.resultPanel.transform);
		ui.resultBestLabel = Label ("ResultBest", ui.resultPanel.transform);
		// Both titles start hidden inside a hidden panel, so opening the result shows neither
		// until ShowGameOver or ShowWin activates one.
		ui.gameOverTitle = Label ("GameOver", ui.resultPanel.transform, "Game Over").gameObject;
		ui.gameOverTitle.SetActive (false);
		ui.winTitle = Label ("Win", ui.resultPanel.transform, "You Win").gameObject;
		ui.winTitle.SetActive (false);

		Video (root);

		GameScript2 gs = Add<GameScript2> ("Game", root);
		// With the root scaled 0.01, a speed of 2 world units a second is 200 pixels a second.
		gs.gameSpeed = 2;
		gs.incaseSpeed = 0.5f;
		gs.scoreForOpenLevels = new int[] { 0, 10, 30, 60 };
		gs.levelTextures = Enumerable.Range (0, 3).Select (i => new Texture ("road" + i)).ToArray ();
		gs.gameOverSound = new AudioClip ("gameOver");
		gs.winSound = new AudioClip ("win");
		gs.changeScoreSound = new AudioClip ("score");
		gs.drivingLoopSound = new AudioClip ("driving");

		gs.selectContainer = Obj ("LevelSelect", root);
		for (int i = 0; i < 3; i++) {
			// x = 300 * i - 300 puts the three level buttons at -300, 0 and 300.
			LoadIndexLevel level = Add<LoadIndexLevel> ("Level" + i, gs.selectContainer.transform, 300 * i - 300);
			level.gameObject.AddComponent<UI2DSprite> ();
			Box (level.gameObject, 200, 200);
			level.indexLevel = i;
			level.levelON = new Sprite ("levelON");
			level.levelOFF = i == 0 ? null : new Sprite ("levelOFF");
		}
		Button ("Banner", gs.selectContainer.transform, gs.ShowBanner, 0, -250);

		GameObject game = gs.gameContainer = Obj ("GameContainer", root);
		gs.groundTexture = Add<UITexture> ("Ground", game.transform);
		Transform track = Obj ("Track", game.transform).transform;
		// Lanes sit at x -150, 0 and 150 on the player's row, y -200. The spawn points share those
		// x values at y 400.
		Transform[] lanes = Enumerable.Range (0, 3).Select (i => Obj ("Lane" + i, track, 150 * i - 150, -200).transform).ToArray ();
		Transform[] spawnPoints = Enumerable.Range (0, 3).Select (i => Obj ("Spawn" + i, track, 150 * i - 150, 400).transform).ToArray ();
		// The destroyer strip at y -400 is 1000 wide and 50 high, so it spans x -500 to 500 and y
		// -425 to -375 in track units.
		Box (Obj ("Destroyer", track, 0, -400), 1000, 50).gameObject.tag = "ObstacleDestroyer";

		// The player starts at (0, -200), the middle lane's position.
		PlayerMove player = Add<PlayerMove> ("Player", track, 0, -200);
		player.movePositions = lanes;
		player.playerAnimation = Animation (player.gameObject, "player", "jump1", "jump2");
		Box (player.gameObject, 60, 60);
		UI2DSprite shield = Add<UI2DSprite> ("Shield", player.transform);
		shield.enabled = false;
		player.playerImmortalAnimation = Animation (shield.gameObject, "shield", "shieldJump");

		// The holder is inactive, so Walk skips everything under it. The prefabs get no frame
		// messages, no trigger checks, and GameObject.Find doesn't see them. Each prefab itself is
		// active, so Instantiate activates its copies at once.
		Transform prefabs = Obj ("Prefabs", root, 0, 0, false).transform;
		GameObject small = Prefab ("Small", "Obstacle", ObstacleType.Small, prefabs, 60, 60);
		GameObject medium = Prefab ("Medium", "Obstacle", ObstacleType.Medium, prefabs, 60, 60);
		GameObject big = Prefab ("Big", "Obstacle", ObstacleType.Big, prefabs, 60, 60);
		GameObject coin = Prefab ("Coin", "Gold", ObstacleType.Small, prefabs, 40, 40);
		coin.AddComponent<CoinTiming> ();
		// The 700-wide score line reaches across all three lanes, from x -350 to 350 around its
		// own position.
		GameObject score = Prefab ("ScoreLine", "ObstacleScore", ObstacleType.Small, prefabs, 700, 20);
		score.AddComponent<ObstacleScore> ().score = 5;
		// The bullet is built without Prefab, so it has no Obstacle and no sprite.
		GameObject bullet = Box (Obj ("Bullet", prefabs), 20, 20).gameObject;
		bullet.tag = "Bullet";
		bullet.AddComponent<Bullet> ();

		// Each level's list adds a harder obstacle to the one before, and coin and score line are
		// in all three. Row i becomes spawner i.
		GameObject[][] levelPrefabs = {
			new[] { small, coin, score },
			new[] { small, medium, coin, score },
			new[] { small, medium, big, coin, score } };
		gs.listLevelSpawner = levelPrefabs.Select ((p, i) => {
			SimpleSpawner spawner = Add<SimpleSpawner> ("Spawner" + i, game.transform);
			spawner.prefabs = p;
			spawner.spawnPoints = spawnPoints;
			// Disabled spawners are skipped by Engine.Frame, so none spawns until one is enabled.
			spawner.enabled = false;
			return spawner;
		}).ToArray ();

		Button ("Left", game.transform, player.MoveLeft, -550, -300);
		Button ("Right", game.transform, player.MoveRight, -400, -300);
		Button ("Jump", game.transform, player.Jump, 450, -300);
		// This counter animation starts itself in Start, unlike the player's and shield's
		// animations.
		Animation (Obj ("goldAnimator", game.transform, -560, 320), "coin0", "coin1", "coin2", "coin3").playOnStart = true;

		PlayerModes modes = Add<PlayerModes> ("PlayerModes", game.transform);
		modes.player = player.gameObject;
		modes.playerImmortal = shield;
		modes.goldLabel = Label ("Gold", game.transform);
		modes.immortalDuration = modes.turboDuration = modes.doubleGoldDuration = 5;
		// Mode returns the button's sprite and hands back its count label, timer label and fill
		// through the out parameters. y values of 200, 80 and -40 stack the buttons 120 apart at x
		// 550. The chained assignment above gives all three modes a duration of 5.
		modes.spriteImmortal = Mode ("Immortal", game.transform, 200, modes.EnableImmortal, out modes.immortalCountLabel, out modes.immortalTimerLabel, out modes.filledImmortal);
		modes.spriteTurbo = Mode ("Turbo", game.transform, 80, modes.EnableTurbo, out modes.turboCountLabel, out modes.turboTimerLabel, out modes.filledTurbo);
		modes.spriteDoubleGold = Mode ("DoubleGold", game.transform, -40, modes.EnableDoubleGold, out modes.doubleGoldCountLabel, out modes.doubleGoldTimerLabel, out modes.filledDoubleGold);
		modes.spriteAmmo = Add<UI2DSprite> ("Ammo", game.transform, 550, -160);
		modes.ammoOn = new Sprite ("ammoOn");
		modes.ammoOff = new Sprite ("ammoOff");
		modes.ammoCountLabel = Label ("AmmoCount", modes.spriteAmmo.transform);
		Button ("Shoot", modes.spriteAmmo.transform, modes.Shoot);
		modes.bulletPrefab = bullet;
		modes.shootSound = new AudioClip ("shoot");

		Shop shop = Add<Shop> ("Shop", game.transform);
		shop.shopContainer = Panel ("ShopPanel", shop.transform, true);
		// One UILabel serves both the shop and PlayerModes, so a write from either shows in the
		// same place.
		shop.goldLabel = modes.goldCountLabel = Label ("ShopGold", shop.shopContainer.transform);
		// Empty rather than null, so code that loops over the one-time items finds nothing to do.
		shop.listOneTimeBuyItems = new ShopItem[0];
		shop.listConsumedItems = new[] {
			ShopEntry ("Immortal", 3, shop.shopContainer.transform, modes.BuyImmortal),
			ShopEntry ("Turbo", 3, shop.shopContainer.transform, modes.BuyTurbo),
			ShopEntry ("DoubleGold", 2, shop.shopContainer.transform, modes.BuyDoubleGold),
			ShopEntry ("Ammo", 1, shop.shopContainer.transform, modes.BuyAmmo) };
		Button ("CloseShop", shop.shopContainer.transform, modes.CloseShop);
		Button ("OpenShop", game.transform, modes.OpenShop, -550, 200);

		// The click target is the TimeBasedItem, which exists only after it is added to the
		// button's own object. So the button starts with no action, and the next line wires it.
		TimeBasedItem reward = Button ("VideoReward", game.transform, null, -550, 80).AddComponent<TimeBasedItem> ();
		reward.GetComponent<Button> ().onClick = reward.ShowUserDialog;
		reward.available = true;
		reward.timeIndicator = Add<UI2DSprite> ("VideoFill", reward.transform);

		// A root object outside the UI root, so its own transform is unscaled. The corner
		// transforms below are under the root.
		UIViewport viewport = Add<UIViewport> ("ViewportCamera", null);
		viewport.gameObject.AddComponent<Camera> ();
		// The corners at ±320 and ±180 pixels are ±3.2 and ±1.8 world units under the 0.01 root.
		// fullSize matches the main camera's 3.6.
		viewport.topLeft = Obj ("ViewTopLeft", root, -320, 180).transform;
		viewport.bottomRight = Obj ("ViewBottomRight", root, 320, -180).transform;
		viewport.fullSize = 3.6f;
	}

	public static void Menu () {
		Transform root = Common ();

		RewardedVideoController video = Video (root);
		video.lockUI = Panel ("Lock", root, false);
		Button ("Unlock", video.lockUI.transform, video.ShowDialog, -100);
		Button ("CloseLock", video.lockUI.transform, video.CloseLockUI, 100);

		GameScript gs = Add<GameScript> ("Game", root);
		gs.bgTextures = Enumerable.Range (0, 3).Select (i => new Texture2D ("background" + i)).ToArray ();

		SelectLevel select = Add<SelectLevel> ("Select", root);
		Transform menu = (select.menuContainer = Obj ("Menu", root)).transform;
		// Child i of the backgrounds shows gs.bgTextures[i], so bgTextures must be filled before
		// this call.
		select.backgrounds = Carousel ("Backgrounds", menu, (carousel, i) => {
			UITexture background = Add<UITexture> ("Background" + i, carousel);
			background.mainTexture = gs.bgTextures [i];
			return background;
		});
		select.toys = Carousel ("Toys", menu, (carousel, i) => {
			LockItem preview = Add<LockItem> ("ToyPreview" + i, carousel);
			preview.gameObject.AddComponent<UI2DSprite> ().sprite2D = new Sprite ("toy" + i);
			preview.itemIndex = i;
			// Only the third toy is locked at start.
			preview.lockOnStart = i == 2;
			return preview;
		});
		Button ("BackgroundLeft", menu, select.BackgroundLeft, -400, 200);
		Button ("BackgroundRight", menu, select.BackgroundRight, 400, 200);
		Button ("ToyLeft", menu, select.ToyLeft, -400, 0);
		Button ("ToyRight", menu, select.ToyRight, 400, 0);
		Button ("Play", menu, select.Play, 0, -250);
		Box (Obj ("Link", menu, 500, -300), 100, 100).gameObject.AddComponent<OpenUrl> ().andoidURL = "https://example.com/more-games";

		gs.levels = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			Item item = Add<Item> ("Toy" + i, root);
			// The toy objects start hidden, and gs.levels[i] is toy i, the index SelectLevel.Play
			// passes on.
			item.gameObject.SetActive (false);
			gs.levels [i] = item.gameObject;
			item.groundTexture = Add<UITexture> ("Ground", item.transform);
			item.action1Sound = new AudioClip ("toy" + i + "Action1");
			item.action2Sound = new AudioClip ("toy" + i + "Action2");
			Button ("Action1", item.transform, gs.Action1, -500, 200);
			Button ("Action2", item.transform, gs.Action2, -500, 50);
			Button ("Speed1", item.transform, gs.SetSpeed1, 300, -300);
			Button ("Speed2", item.transform, gs.SetSpeed2, 400, -300);
			Button ("Speed3", item.transform, gs.SetSpeed3, 500, -300);
			Button ("Close", item.transform, gs.CloseLevel, 550, 300);
			// Toy i gets 2 - i press buttons. Toy 0 has PressA at x -100 and PressB at 100, toy 1
			// has PressA only, and toy 2 gets an empty array.
			item.pressButtons = Enumerable.Range (0, 2 - i).Select (b =>
				Box (Obj ("Press" + (char)('A' + b), item.transform, 200 * b - 100, -300), 150, 100).gameObject.AddComponent<PressButton> ()).ToArray ();
		}
		// Each toy gets one setting of its own: a one-second action timer, a looping first action
		// with a lights animation, or a ground that scrolls by itself.
		Item oneShot = gs.levels [0].GetComponent<Item> ();
		oneShot.actionTimer = 1;
		Item looping = gs.levels [1].GetComponent<Item> ();
		looping.action1Loop = true;
		looping.action1Animation = Animation (Obj ("Animation", looping.transform, 0, 100), "lights0", "lights1", "lights2");
		gs.levels [2].GetComponent<Item> ().groundAutoScroll = true;
	}

	// What both scenes have: Settings, sound, ads, a camera and the UI root.
	static Transform Common () {
		Add<Settings> ("Settings", null);
		Add<SoundPlayer> ("SoundPlayer", null);
		Add<AdMob> ("AdMob", null);
		Camera main = Add<Camera> ("Main Camera", null);
		// Camera.main finds this camera by its tag.
		main.gameObject.tag = "MainCamera";
		main.orthographicSize = 3.6f;
		Transform root = Obj ("UI Root", null).transform;
		// At 0.01, 100 pixels make one world unit. The camera's half-height of 3.6 therefore shows
		// 720 pixels, the stub screen's height.
		root.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		return root;
	}

	static RewardedVideoController Video (Transform root) {
		RewardedVideoController video = Add<RewardedVideoController> ("RewardedVideo", root);
		video.dialogUI = Panel ("Dialog", root, false);
		Button ("Yes", video.dialogUI.transform, video.DialogYes, -100);
		Button ("No", video.dialogUI.transform, video.CloseDialog, 100);
		return video;
	}

	static LevelItem Carousel (string name, Transform menu, Func<Transform, int, Component> addChild) {
		// LevelItem is created with new, not added as a component, so it gets no frame messages
		// and only holds the parent and children.
		LevelItem carousel = new LevelItem ();
		carousel.parent = Obj (name, menu);
		carousel.children = Enumerable.Range (0, 3).Select (i => {
			GameObject child = addChild (carousel.parent.transform, i).gameObject;
			// Only the first child starts visible.
			child.SetActive (i == 0);
			return child;
		}).ToArray ();
		return carousel;
	}

	static GameObject Prefab (string name, string tag, ObstacleType type, Transform holder, float width, float height) {
		GameObject prefab = Box (Obj (name, holder), width, height).gameObject;
		prefab.tag = tag;
		// The sprite is named after the lowercased object name: "Small" gives "small".
		prefab.AddComponent<UI2DSprite> ().sprite2D = new Sprite (name.ToLower ());
		Obstacle obstacle = prefab.AddComponent<Obstacle> ();
		obstacle.type = type;
		obstacle.failSound = new AudioClip ("crash");
		obstacle.coinSound = new AudioClip ("coin");
		obstacle.destroySound = new AudioClip ("explosion");
		return prefab;
	}

	static UI2DSprite Mode (string name, Transform hud, float y, Action enable, out UILabel count, out UILabel timer, out UI2DSprite fill) {
		UI2DSprite sprite = Button (name, hud, enable, 550, y).AddComponent<UI2DSprite> ();
		count = Label (name + "Count", sprite.transform);
		timer = Label (name + "Timer", sprite.transform);
		fill = Add<UI2DSprite> (name + "Fill", sprite.transform);
		// A fill of 0 makes Show list the mode as "fill 0.00" until something changes it.
		fill.fillAmount = 0;
		return sprite;
	}

	static ShopItem ShopEntry (string name, int price, Transform panel, Action buy) {
		ShopItem item = Add<ShopItem> (name + "Item", panel);
		// Setting the component's name renames its object, from "ImmortalItem" to "Immortal". The
		// buy button below is named "BuyImmortal".
		item.name = name;
		item.isConsumed = true;
		item.itemPrice = price;
		item.itemCountMax = 3;
		item.itemOpen = new Sprite ("open");
		item.itemClose = new Sprite ("closed");
		item.itemSprite = Button ("Buy" + name, item.transform, buy).AddComponent<UI2DSprite> ();
		item.maxSprite = Add<UI2DSprite> (name + "Max", item.transform);
		item.maxSprite.enabled = false;
		item.priceLabel = Label (name + "Price", item.transform);
		item.countLabel = Label (name + "Bought", item.transform);
		return item;
	}

	static SpriteAnimation Animation (GameObject target, params string[] frames) {
		SpriteAnimation animation = target.AddComponent<SpriteAnimation> ();
		// Reuses the object's UI2DSprite if it has one, otherwise adds one. Either way it shows
		// frame 0 at once.
		animation.frames = frames.Select (f => new Sprite (f)).ToArray ();
		(target.GetComponent<UI2DSprite> () ?? target.AddComponent<UI2DSprite> ()).sprite2D = animation.frames [0];
		return animation;
	}

	static GameObject Button (string name, Transform parent, Action onClick, float x = 0, float y = 0) {
		// Every button gets a 100 by 100 collider, because Example.Touch only reaches objects with
		// an enabled collider.
		GameObject button = Box (Obj (name, parent, x, y), 100, 100).gameObject;
		button.AddComponent<Button> ().onClick = onClick;
		return button;
	}

	static Collider Box (GameObject target, float width, float height) {
		// The size is in local units and is scaled by lossyScale in Overlaps. Under the root, 100
		// is one world unit.
		Collider box = target.AddComponent<Collider> ();
		box.size = new Vector3 (width, height, 1);
		return box;
	}

	// A panel is a sprite, so that show lists it while it is open.
	static GameObject Panel (string name, Transform parent, bool active) {
		UI2DSprite panel = Add<UI2DSprite> (name, parent);
		panel.sprite2D = new Sprite (name.ToLower ());
		panel.gameObject.SetActive (active);
		return panel.gameObject;
	}

	static UILabel Label (string name, Transform parent, string text = "") {
		UILabel label = Add<UILabel> (name, parent);
		label.text = text;
		return label;
	}

	static T Add<T> (string name, Transform parent, float x = 0, float y = 0) where T : Component, new () {
		// Each component gets a fresh object of its own, named after the component.
		return Obj (name, parent, x, y).AddComponent<T> ();
	}

	static GameObject Obj (string name, Transform parent, float x = 0, float y = 0, bool active = true) {
		// The constructor registers the new object as a root. Setting parent then moves it from
		// the roots into the parent's children.
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y);
		// While a scene loads, SetActive only records the flag. Engine.Load wakes the active
		// objects after the builder returns.
		go.SetActive (active);
		return go;
	}
}
