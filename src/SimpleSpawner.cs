using UnityEngine;

/// <summary>
/// While enabled and the run is on, every spawnInterval seconds puts a random prefab at a random
/// spawn point, under that point's parent.
/// </summary>
public class SimpleSpawner : MonoBehaviour {

	public GameObject[] prefabs;
	public Transform[] spawnPoints;
	public float spawnInterval = 1f;

	private float spawnTimer;

	void Update () {
		if (GameScript2.Instance.isStart) {
			spawnTimer += Time.deltaTime;
			if (spawnTimer >= spawnInterval) {
				spawnTimer = 0;
				Spawn ();
			}
		}
	}

	void Spawn () {
		Transform point = spawnPoints [Random.Range (0, spawnPoints.Length)];
		GameObject spawned = (GameObject)Instantiate (prefabs [Random.Range (0, prefabs.Length)]);
		spawned.transform.parent = point.parent;
		spawned.transform.localPosition = point.localPosition;
	}
}
