/*
 * Keeps the best score in PlayerPrefs under BestScore, mirrored in a static field, and maps
 * Escape, the Android back key, to loading menu from scene 1 or quitting from scene 0.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

	public static Settings Instance;

	public static string bestScoreSaveKey = "BestScore";
	public static int bestScore;
	public static bool isGameStarted;
	public bool dontDestroy = true;

	void Awake () {

		// As a persistent singleton, the first instance survives scene loads and later copies
		// destroy themselves.
		if (dontDestroy == true) {
			if (Instance != null) {
				Destroy (this.gameObject);
			} else {
				Instance = this;
				DontDestroyOnLoad (this);
			}
		}
		else {
			Instance = this;
		}

		bestScore = GetBestScore ();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) OnBackButtonPressed ();
	}

	public static int GetBestScore () {
		return PlayerPrefs.GetInt (bestScoreSaveKey, 0);
	}

	public static void SaveNewBestScore (int value) {
		bestScore = value;
		PlayerPrefs.SetInt (bestScoreSaveKey, value);
	}

	void OnBackButtonPressed () {
		int scene = Application.loadedLevel;
		
		switch (scene) {
		case 1:
			Application.LoadLevel ("menu");
			break;

		case 0:
			Application.Quit();
			break;

		default:
			break;
		}
	}

}
