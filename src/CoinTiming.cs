/*
 * Each physics step copies the sprite of the object named goldAnimator onto this object's sprite.
 */
using UnityEngine;

public class CoinTiming : MonoBehaviour {

	public GameObject goldAnimator;

	// Use this for initialization
	void Start () {
		goldAnimator = GameObject.Find("goldAnimator");
	}

	void FixedUpdate () {

		gameObject.GetComponent<UI2DSprite>().sprite2D = goldAnimator.GetComponent<UI2DSprite>().sprite2D;

	}
}
