/*
 * Controls the runner: lane changes between movePositions, a timed jump, and the effects of
 * touching obstacles, score triggers and coins. Lane changes are refused while the player is in
 * the air. Landing waits until inAirTime has passed and the player is no longer over a medium
 * obstacle. Collisions check PlayerModes for immortality and the gold multiplier, then report
 * score changes or game over to GameScript2.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {

	public static PlayerMove Instance;

	public SpriteAnimation playerAnimation;
	public SpriteAnimation playerImmortalAnimation;
	public Transform[] movePositions;
	public bool inAir;
	public bool inObstacle;
	/// <summary>
	/// Starts in lane 1; the index is kept between 0 and the last movePositions entry.
	/// </summary>
	public int currentPositionIndex = 1;
	public float inAirTime = 1;
	private int maxPositionIndex;
	private float inAirTimer;

	private Obstacle currentObstacle;
	private ObstacleScore currentObstacleScore;
	
	private GameScript2 gs;
	private PlayerModes ModePlayer;

	void Awake () {
		Instance = this;
		maxPositionIndex = movePositions.Length - 1;
	}

	// Use this for initialization
	void Start () {
		gs = GameScript2.Instance;
		ModePlayer = PlayerModes.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		InAirTimer ();
	}

	public void MoveLeft() {
		if (inAir == false && currentPositionIndex > 0)  {
			currentPositionIndex--;
			transform.localPosition  = movePositions[currentPositionIndex].localPosition;
		}
	}

	public void MoveRight() {
		if (inAir == false && currentPositionIndex < maxPositionIndex) {
			currentPositionIndex++;
			transform.localPosition  = movePositions[currentPositionIndex].localPosition;
		}
	}

	public void Jump() {
		if(inAir == false) {
			inAir = true;
			playerAnimation.Play();
			playerImmortalAnimation.Play();
		}
	}

	void InAirTimer() {
		if(inAir == true) {
			inAirTimer += Time.deltaTime;
			// With inAirTime 1, a jump lands after one second unless the player is still over a
			// medium obstacle; then it lands on the first frame after leaving it.
			if(inAirTimer >= inAirTime && inObstacle == false) {
				inAir = false;
				inAirTimer = 0;
				playerAnimation.Stop();
				playerImmortalAnimation.Stop();
			}
		}
	}

	void OnTriggerEnter (Collider col) {
		if (col.CompareTag("Obstacle")) {
			currentObstacle = col.GetComponent<Obstacle> ();
			// Immortality destroys any obstacle type for 2 points instead of applying its effect.
			if (ModePlayer.isImmortal == true) {
				Destroy (col.gameObject);
				currentObstacle.PlayDestroySound ();
				gs.ChangeScore (2);
			}
			else {
				EnterAction (currentObstacle.type);
			}
		}
		if (col.CompareTag("ObstacleScore")) {
			currentObstacleScore = col.GetComponent<ObstacleScore> ();
			gs.ChangeScore (currentObstacleScore.score);
		}
		if (col.CompareTag ("Gold")) {
			currentObstacle = col.GetComponent<Obstacle> ();
			currentObstacle.PlayCoinSound ();
			// Coins add to the field directly, so this path neither saves nor refreshes shop
			// availability.
			ModePlayer.gold += 1 * ModePlayer.goldMultiply;
			Destroy (col.gameObject);
		}
	}
	
	void OnTriggerExit (Collider col) {
		if (col.CompareTag("Obstacle")) {
			currentObstacle = col.GetComponent<Obstacle> ();
			ExitAction (currentObstacle.type);
		}
	}

	void EnterAction (ObstacleType type) {
		switch (type) {
		// A small obstacle costs 5 points only when hit on the ground; jumping it earns 1 point on
		// exit.
		case ObstacleType.Small:
			if (inAir == true) {
				inObstacle = false;
			}
			else {
				gs.ChangeScore (-5);
			}
			break;
		// Jumping a medium obstacle holds the landing until the player leaves it, and touching one
		// on the ground ends the game; a big one always ends it.
		case ObstacleType.Medium:
			if (inAir == true) {
				inObstacle = true;
			}
			else {
				gs.GameOver ();
			}
			break;
		case ObstacleType.Big:
			currentObstacle.PlayFailSound();
			gs.GameOver ();
			break;
		}
	}

	void ExitAction (ObstacleType type) {
		switch (type) {
		case ObstacleType.Small:
			if (inAir == true) {
				inObstacle = false;
				gs.ChangeScore (1);
			}
			break;
		case ObstacleType.Medium:
			if (inAir == true) {
				inObstacle = false;
				gs.ChangeScore (1);
			}
			break;
		default:
			break;
		}
	}
}
