using UnityEngine;

/// <summary>
/// The toy box menu: a carousel of backgrounds and one of toys. Play opens the chosen toy on the
/// chosen background.
/// </summary>
public class SelectLevel : MonoBehaviour {

	public static SelectLevel Instance;

	public GameObject menuContainer;
	public LevelItem backgrounds;
	public LevelItem toys;

	void Awake () {
		Instance = this;
	}

	void Start () {
		backgrounds.Init ();
		toys.Init ();
	}

	public void ShowMenuSelect () {
		menuContainer.SetActive (true);
	}

	// Buttons can't pass arguments, so each arrow has its own method.
	public void BackgroundLeft () {
		backgrounds.SwitchLeft ();
	}

	public void BackgroundRight () {
		backgrounds.SwitchRight ();
	}

	public void ToyLeft () {
		toys.SwitchLeft ();
	}

	public void ToyRight () {
		toys.SwitchRight ();
	}

	public void Play () {
		// A locked toy stays in the menu until a rewarded video unlocks it.
		if (!toys.children [toys.childrenIndex].GetComponent<LockItem> ().available)
			return;

		menuContainer.SetActive (false);
		GameScript.Instance.LoadLevel (new int[] { backgrounds.childrenIndex, toys.childrenIndex });
	}
}
