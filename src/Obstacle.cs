/*
 * Scrolls a hazard or pickup downward at the game's current speed, rereading GameScript2.gameSpeed
 * each frame so speed changes apply at once. It removes itself on reaching a destroyer trigger,
 * and a bullet destroys it only if it is tagged Obstacle, for 2 points.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	private GameScript2 gs;
	public ObstacleType type;
	public AudioClip failSound;
	public AudioClip coinSound;
	public AudioClip destroySound;

	public float moveSpeed = 1;

	// Use this for initialization
	void Start () {
		gs = GameScript2.Instance;

		moveSpeed = gs.gameSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		CheckForSpeedChange ();
		Move ();
	}

	private void Move() {
		transform.Translate (Vector2.down * moveSpeed * Time.deltaTime);
	}

	void CheckForSpeedChange() {
		if (moveSpeed != gs.gameSpeed) {
			moveSpeed = gs.gameSpeed;
		}
	}

	public void PlayFailSound() {
		SoundPlayer.Instance.PlaySound (failSound);
	}

	public void PlayCoinSound() {
		SoundPlayer.Instance.PlaySound (coinSound);
	}

	public void PlayDestroySound () {
		SoundPlayer.Instance.PlaySound (destroySound);
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag ("ObstacleDestroyer")) {
			Destroy (this.gameObject);
		}

		else if (col.CompareTag ("Bullet") && this.gameObject.CompareTag ("Obstacle")) {
			Destroy (this.gameObject);
			Destroy (col.gameObject);
			PlayDestroySound ();
			gs.ChangeScore (2);
		}
	}
}
