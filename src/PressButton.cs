using UnityEngine;

/// <summary>
/// Mirrors NGUI OnPress: true while held, false on release. Item polls it every frame.
/// </summary>
public class PressButton : MonoBehaviour {

	public bool pressed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress (bool isPressed) {
		this.pressed = isPressed;
	}
}
