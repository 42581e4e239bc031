/*
 * Owns the player's gold and the four power-ups: immortality, turbo, double gold and ammo. Gold
 * and counts load from PlayerPrefs in Start, and DataSave writes them back; AddGold and
 * application quit both call it. Each frame it enables a power-up's button only while its count is
 * above zero, ticks the three timed modes down and turns each off when its timer runs out, then
 * refreshes the labels. Purchases go through Shop with the fixed indexes 0 to 3 in the order
 * immortal, turbo, double gold, ammo, which must match Shop.listConsumedItems.
 */
using UnityEngine;

public class PlayerModes : MonoBehaviour {

	public static PlayerModes Instance;
	private PlayerMove PM;
	private GameScript2 GS2;
	private Shop shop;
	public GameObject player;
	public int gold;
	public UILabel goldLabel;
	public UILabel goldCountLabel;

	public UI2DSprite playerImmortal;

	public UI2DSprite spriteImmortal;
	public Sprite immortalOn;
	public Sprite immortalOff;
	public UILabel immortalCountLabel;
	public UILabel immortalTimerLabel;
	public UI2DSprite filledImmortal;

	public UI2DSprite spriteTurbo;
	public Sprite turboOn;
	public Sprite turboOff;
	public UILabel turboCountLabel;
	public UILabel turboTimerLabel;
	public UI2DSprite filledTurbo;

	public UI2DSprite spriteDoubleGold;
	public Sprite dgoldOn;
	public Sprite dgoldOff;
	public UILabel doubleGoldCountLabel;
	public UILabel doubleGoldTimerLabel;
	public UI2DSprite filledDoubleGold;

	public UI2DSprite spriteAmmo;
	public Sprite ammoOn;
	public Sprite ammoOff;
	public UILabel ammoCountLabel;
	public GameObject bulletPrefab;
	public AudioClip shootSound;

	public int immortalCount;

	public int turboCount;

	public int doubleGoldCount;

	public int ammoCount;

	public bool isImmortal;

	public bool isTurbo;

	public bool isDoubleGold;

	public float immortalDuration;

	public float turboDuration;

	public float doubleGoldDuration;
	
	private float immortalTimer;
	
	private float turboTimer;
	
	private float doubleGoldTimer;

	/// <summary>
	/// Turbo sets this to 2 when it starts and to 0.5 when it expires, each time followed by
	/// GS2.ChangeSpeed.
	/// </summary>
	[HideInInspector]
	public float speedFactor;
	/// <summary>
	/// PlayerMove multiplies each coin picked up by this; it is 2 during double gold and otherwise
	/// 1.
	/// </summary>
	[HideInInspector]
	public int goldMultiply;

	void Awake () {
		Instance = this;
		speedFactor = 1;
		goldMultiply = 1;
	}

	void Start () {
		PM = PlayerMove.Instance;
		GS2 = GameScript2.Instance;
		shop = Shop.Instance;

		// These keys must match the ones in DataSave, including the capitalised ImmortalCount.
		gold = PlayerPrefs.GetInt ("gold", 0);
		immortalCount = PlayerPrefs.GetInt ("ImmortalCount", 0);
		turboCount = PlayerPrefs.GetInt ("turboCount", 0);
		doubleGoldCount = PlayerPrefs.GetInt ("doubleGoldCount", 0);
		ammoCount = PlayerPrefs.GetInt ("ammoCount", 0);
	}

	void Update () {
		UpdateModeUI ();
		UpdateStatePlayer ();
		UpdateLabels ();
	}

	public void AddGold (int value) {
		gold += value;
		shop.CheckAvailabilityAllItems (gold);
		DataSave ();
	}

	void UpdateLabels () {
		goldLabel.text = gold.ToString ();
		goldCountLabel.text = gold.ToString ();
		immortalCountLabel.text = immortalCount.ToString ();
		turboCountLabel.text = turboCount.ToString ();
		doubleGoldCountLabel.text = doubleGoldCount.ToString ();
		ammoCountLabel.text = ammoCount.ToString ();

		// Remaining seconds show with one decimal, for example 3.27 shows as 3.3.
		if (immortalTimer > 0) {
			immortalTimerLabel.text = immortalTimer.ToString ("0.0");
		}
		else {
			immortalTimerLabel.text = string.Empty;
		}

		if (turboTimer > 0) {
			turboTimerLabel.text = turboTimer.ToString ("0.0");
		}
		else {
			turboTimerLabel.text = string.Empty;
		}

		if (doubleGoldTimer > 0) {
			doubleGoldTimerLabel.text = doubleGoldTimer.ToString ("0.0");
		}
		else {
			doubleGoldTimerLabel.text = string.Empty;
		}
	}

	void UpdateModeUI() {
		if (immortalCount > 0) {
			spriteImmortal.GetComponent<Collider> ().enabled = true;
		}
		else {
			spriteImmortal.GetComponent<Collider> ().enabled = false;
		}

		if (turboCount > 0) {
			spriteTurbo.GetComponent<Collider> ().enabled = true;
		}
		else {
			spriteTurbo.GetComponent<Collider> ().enabled = false;
		}

		if (doubleGoldCount > 0) {
			spriteDoubleGold.GetComponent<Collider> ().enabled = true;
		}
		else {
			spriteDoubleGold.GetComponent<Collider> ().enabled = false;
		}

		if (ammoCount > 0) {
			spriteAmmo.sprite2D = ammoOn;
			// The ammo button's collider sits on a child object, unlike the other three buttons.
			spriteAmmo.GetComponentInChildren<Collider> ().enabled = true;
		}
			else {
			spriteAmmo.sprite2D = ammoOff;
			spriteAmmo.GetComponentInChildren<Collider> ().enabled = false;
		}
	}

	void UpdateStatePlayer() {
		if (isImmortal) {
			// The Disable method runs only on the frame the mode flag drops, so each expiry side
			// effect fires once.
			ModeTimer (ref isImmortal, ref immortalTimer, ref filledImmortal, ref immortalDuration);
			if (!isImmortal) {
				DisableImmortal ();
			}
		}

		if (isTurbo) {
			ModeTimer (ref isTurbo, ref turboTimer, ref filledTurbo, ref turboDuration);
			if (!isTurbo) {
				DisableTurbo();
			}
		}

		if (isDoubleGold) {
			ModeTimer (ref isDoubleGold, ref doubleGoldTimer, ref filledDoubleGold, ref doubleGoldDuration);
			if (!isDoubleGold) {
				DisableDoubleGold ();
			}
		}
	}

	/// <summary>
	/// The refs let one routine update whichever mode's fields are passed. Using a mode while it is
	/// running adds another full duration: with duration 5 and 2 seconds left, the timer becomes 7.
	/// </summary>
	public void EnableMode (ref bool typeMode, ref float timer, ref float duration, ref int count) {
		if (typeMode == false) {
			typeMode = true;
		}
		timer += duration;
		count--;
	}

	/// <summary>
	/// Clamps an overshooting timer to 0 so the mode ends with the timer at exactly zero.
	/// </summary>
	public void DisableMode (ref bool typeMode, ref float timer) {
		if (timer <= 0) {
			timer = 0;
			typeMode = false;
		}
	}

	public void ModeTimer (ref bool typeMode, ref float timer, ref UI2DSprite filledSprite, ref float duration) {
		// Time.deltaTime is zero while the shop holds timeScale at 0, so the timers pause there.
		// Fill is the time left over one duration: 7 seconds left of 5 gives 1.4.
		if (timer > 0) {
			timer -= Time.deltaTime;
			filledSprite.fillAmount = timer / duration;
			DisableMode(ref typeMode, ref timer);
		}
	}

	public void EnableImmortal () {
		playerImmortal.enabled = true;
		EnableMode (ref isImmortal, ref immortalTimer, ref immortalDuration, ref immortalCount);
	}

	private void DisableImmortal () {
		playerImmortal.enabled = false;
	}

	public void EnableTurbo () {
		// Speed is doubled only on the first activation, so stacking extends the time without
		// doubling it again.
		if (!isTurbo) {
			speedFactor = 2;
			GS2.ChangeSpeed ();
		}
		EnableMode (ref isTurbo, ref turboTimer, ref turboDuration, ref turboCount);
	}

	private void DisableTurbo () {
		speedFactor = 0.5f;
		GS2.ChangeSpeed ();
	}

	public void EnableDoubleGold () {
		goldMultiply = 2;
		EnableMode (ref isDoubleGold, ref doubleGoldTimer, ref doubleGoldDuration, ref doubleGoldCount);
	}

	private void DisableDoubleGold() {
		goldMultiply = 1;
	}

	public void Shoot () {
		SoundPlayer.Instance.PlaySound (shootSound);
		// The bullet is parented to the player and placed 50 local units above it at unit scale.
		GameObject bullet =  (GameObject)Instantiate (bulletPrefab);
		bullet.transform.parent = player.transform;
		bullet.transform.localPosition = new Vector3 (0, 50, 0);
		bullet.transform.localScale = Vector3.one;
		ammoCount--;
	}

	public void DataSave () {
		PlayerPrefs.SetInt ("gold", gold);
		PlayerPrefs.SetInt ("ImmortalCount", immortalCount);
		PlayerPrefs.SetInt ("turboCount", turboCount);
		PlayerPrefs.SetInt ("doubleGoldCount", doubleGoldCount);
		PlayerPrefs.SetInt ("ammoCount", ammoCount);
	}

	void OnApplicationQuit () {
		DataSave ();
	}

	public void BuyImmortal () {
		// Index 0 is the immortal entry in Shop.listConsumedItems; BuyItem updates gold and the
		// count through the refs.
		shop.BuyItem (0, ref gold, ref immortalCount);
		shop.CheckItemMax (0, immortalCount);
		shop.UpdateCountLabels (0, immortalCount);
	}

	public void BuyTurbo () {
		shop.BuyItem (1, ref gold, ref turboCount);
		shop.CheckItemMax (1, turboCount);
		shop.UpdateCountLabels (1, turboCount);
	}

	public void BuyDoubleGold () {
		shop.BuyItem (2, ref gold, ref doubleGoldCount);
		shop.CheckItemMax (2, doubleGoldCount);
		shop.UpdateCountLabels (2, doubleGoldCount);
	}

	public void BuyAmmo () {
		shop.BuyItem (3, ref gold, ref ammoCount);
		shop.CheckItemMax (3, ammoCount);
		shop.UpdateCountLabels (3, ammoCount);
	}

	public void OpenShop () {
		// Max flags and labels are refreshed before availability, because
		// CheckAvailabilityAllItems reads isMax.
		shop.CheckItemMax (0, immortalCount);
		shop.CheckItemMax (1, turboCount);
		shop.CheckItemMax (2, doubleGoldCount);
		shop.CheckItemMax (3, ammoCount);

		shop.UpdateCountLabels (0, immortalCount);
		shop.UpdateCountLabels (1, turboCount);
		shop.UpdateCountLabels (2, doubleGoldCount);
		shop.UpdateCountLabels (3, ammoCount);

		shop.CheckAvailabilityAllItems (gold);
		shop.OpenShop ();
		// Runs after Shop.OpenShop has set timeScale to 0, so the loop volume drops to 0; in
		// CloseShop the same order gives volume 1.
		SoundPlayer.Instance.SetLoopVolume(Time.timeScale);

	}

	public void CloseShop () {
		shop.CloseShop ();
		SoundPlayer.Instance.SetLoopVolume(Time.timeScale);
	}
}
