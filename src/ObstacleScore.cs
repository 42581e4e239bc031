/*
 * Points PlayerMove adds when the player enters this trigger.
 */
using UnityEngine;

public class ObstacleScore : MonoBehaviour {

	public int score;
}
