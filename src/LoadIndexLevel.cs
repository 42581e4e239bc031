using UnityEngine;

/// <summary>
/// Level select entry. It is locked unless the best score has reached the level's threshold.
/// Without a levelOFF sprite it is always open.
/// </summary>
public class LoadIndexLevel : MonoBehaviour {

	private GameScript2 gs2;
	public int indexLevel;
	private UI2DSprite levelImage;
	public Sprite levelON;
	public Sprite levelOFF;

	// Use this for initialization
	void Start () {
		gs2 = GameScript2.Instance;
		levelImage = GetComponent<UI2DSprite> ();

		if (levelOFF != null) {
			if (Settings.GetBestScore () >= gs2.scoreForOpenLevels [indexLevel]) {
				levelImage.sprite2D = levelON;
			}
			else {
				levelImage.sprite2D = levelOFF;
				// A disabled collider stops NGUI from sending OnClick.
				GetComponent<Collider> ().enabled = false;
			}
		} 
		else 
		{
			levelImage.sprite2D = levelON;
		}

	}
	
	void OnClick() {
		gs2.indexLevel = indexLevel;
		// The run starts at the level's threshold score.
		gs2.playerScore = gs2.scoreForOpenLevels [indexLevel];
		UI.Instance.UpdateScoreLabel (gs2.playerScore);
		// Adds to the current speed, e.g. gameSpeed 5, incaseSpeed 1, level 2 gives 7.
		gs2.gameSpeed = gs2.gameSpeed + (gs2.incaseSpeed * indexLevel);
		gs2.OpenNewLevel ();
		gs2.gameContainer.SetActive (true);
		gs2.selectContainer.SetActive (false);
		gs2.isStart = true;
	}
}
