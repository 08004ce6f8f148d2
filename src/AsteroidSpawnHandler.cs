/*
 * Spawns waves of asteroids at the right edge on a self-renewing timer. Each Spawn places between
 * one and stage-many pooled asteroids in distinct horizontal lanes, then starts a new 1 to 3
 * second wait that calls Spawn again.
 */
using UnityEngine;
using System.Collections;

public class AsteroidSpawnHandler : MonoBehaviour {

	public Transform[] asteroids;
	private float[] spawnPositions;
	private float spawnDistance;
	
	void Awake () {
		// Six fixed y lanes; their count also caps how many asteroids one wave can hold.
		spawnPositions = new float[]{ -5.0f, -3.0f, -1.0f, 1.0f, 3.0f, 5.0f };
	}
	
	private void Start() {
		StartCoroutine(DoTimedSpawn(Random.Range(1.0f, 3.0f)));
	}
	
	private void Spawn() {
		spawnDistance = Utility.GetCameraRightBorder(16.0f) + 0.75f;
		int stage = Mathf.Clamp(EnemySpawner.Instance.GetCurrentStage(), 1, spawnPositions.Length);
		// Integer Random.Range excludes the top, so stage 3 yields 1 to 3 asteroids.
		int amountToSpawn = Random.Range (1, stage + 1);
		
		bool[] usedPositions = new bool[spawnPositions.Length];
		for (; amountToSpawn > 0; amountToSpawn--) {
			int randPos = Random.Range (0, usedPositions.Length);
			// Retries until it finds a free lane; amountToSpawn never exceeds the six lanes, so this
			// always ends.
			while (usedPositions[randPos]) {
				randPos = Random.Range (0, usedPositions.Length);
			}
			usedPositions[randPos] = true;
			Transform thisAsteroid = asteroids[Random.Range(0, asteroids.Length)];
			Vector3 spawnPosition = new Vector3(spawnDistance, spawnPositions[randPos], 0.0f);
			GameObject thisObj = EnemyPooler.Instance.GetPooledEnemy(thisAsteroid);
			thisObj.transform.position = spawnPosition;
			thisObj.transform.rotation = thisAsteroid.rotation;
			thisObj.SetActive(true);
		}
		
		// Rescheduling here keeps the loop going; Start only launches the first wait.
		StartCoroutine(DoTimedSpawn(Random.Range(1.0f, 3.0f)));
	}
	
	private IEnumerator DoTimedSpawn(float cooldown) {
		yield return new WaitForSeconds(cooldown);
		Spawn();
	}
}
