/*
 * Holds the runner's score label and result panel. ShowResult opens the panel with the score and
 * best score read at that moment, and ShowGameOver or ShowWin then reveals one title.
 */
using UnityEngine;

/// <summary>
/// The runner's labels and result panel.
/// </summary>
public class UI : MonoBehaviour {

	public static UI Instance;

	public UILabel scoreLabel;
	public GameObject resultPanel;
	public UILabel resultScoreLabel;
	public UILabel resultBestLabel;
	public GameObject gameOverTitle;
	public GameObject winTitle;

	void Awake () {
		Instance = this;
	}

	public void UpdateScoreLabel (int score) {
		scoreLabel.text = score.ToString ();
	}

	public void ShowResult () {
		resultPanel.SetActive (true);
		resultScoreLabel.text = GameScript2.Instance.playerScore.ToString ();
		resultBestLabel.text = Settings.GetBestScore ().ToString ();
	}

	public void ShowGameOver () {
		gameOverTitle.SetActive (true);
	}

	public void ShowWin () {
		winTitle.SetActive (true);
	}
}
