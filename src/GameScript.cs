/*
 * Exposes one static instance through which menus open and close levels, and passes button actions
 * and speed choices to the Item component of the active level. LoadLevel must run before any
 * action or speed method, because it sets the item script those methods call.
 */
using UnityEngine;

public class GameScript : MonoBehaviour {

    public static GameScript Instance;

    public GameObject[]	levels;
    public Texture2D[] bgTextures;
    public int levelIndex;
    public int bgIndex;


    public Item currentItemScript;
    public GameObject activeLevel;

    void Awake()
    {
        Instance = this;
    }

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void Action1()
    {
        currentItemScript.PlayAction1();
    }

    public void Action2()
    {
        currentItemScript.PlayAction2();
    }

    public void SetSpeed1()
    {
        currentItemScript.SetGroundSpeed(1);
    }

    public void SetSpeed2()
    {
        currentItemScript.SetGroundSpeed(2);
    }

    public void SetSpeed3()
    {
        currentItemScript.SetGroundSpeed(3);
    }

    /// <summary>
    /// menuArgs[0] selects the background texture and menuArgs[1] the level object, so the array
    /// needs at least two entries. Time.timeScale is set back to 1 before the level is shown.
    /// </summary>
    public void LoadLevel (int[] menuArgs) {
        bgIndex = menuArgs[0];
        levelIndex = menuArgs[1];

        Time.timeScale = 1;
        activeLevel = levels[levelIndex];
        activeLevel.SetActive(true);
        currentItemScript = activeLevel.GetComponent<Item>();
        currentItemScript.SetGroundTexture(bgTextures[bgIndex]);
    }

    /// <summary>
    /// Hides the level and shows the level menu before resetting the item. activeLevel and
    /// currentItemScript keep pointing at the closed level until the next LoadLevel.
    /// </summary>
    public void CloseLevel () {
        if( AdMob.Instance )
            AdMob.Instance.ShowInterstitialBanner();

        activeLevel.SetActive(false);
        SelectLevel.Instance.ShowMenuSelect ();
        currentItemScript.ResetLevel();
    }
}
