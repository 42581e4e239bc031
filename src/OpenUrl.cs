/*
 * Opens the configured address with the platform's handler when clicked.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {
	
	public string andoidURL;
	
	void Awake () {

	}
	
	void OnClick() {

		Application.OpenURL (andoidURL);
	}
}
