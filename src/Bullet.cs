/*
 * Moves the bullet along its local up axis, copying the shared game speed each frame, and destroys
 * it one second after it starts.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	private GameScript2 GS2;

	public float moveSpeed = 1;

	void Start () { 
		GS2 = GameScript2.Instance;
		Destroy (gameObject, 1f);
	}

	void Update () {
		CheckForSpeedChange ();
		Move ();
	}

	void Move () {
		transform.Translate (Vector2.up * 2f * moveSpeed * Time.deltaTime);
	}

	void CheckForSpeedChange () {
		if (moveSpeed != GS2.gameSpeed)
			moveSpeed = GS2.gameSpeed;

	}
}
