using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a random group of enemies just past the right screen edge on a timer that scales with
/// game difficulty.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	public static EnemySpawner Instance;

	public Transform[] enemyTypes;
	public float[] spawnPositions;
	public int minSpawn = 1;
    public int maxSpawn = 1;
	private float spawnDistance;
	public float spawnCooldown;
	private float currentCD;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		// Caps maxSpawn so the do-while below can always find a free slot; without it the loop
		// would never end once every position is taken.
		if (maxSpawn > spawnPositions.Length)
		{
			maxSpawn = spawnPositions.Length;
		}
		// GetEnemySpawnCooldown falls toward 1 as difficulty grows, so the real wait shrinks to
		// about spawnCooldown; at difficulty 1 it is twice spawnCooldown.
		currentCD = spawnCooldown * GameController.GetEnemySpawnCooldown();
	}
	
	private void Update ()
	{
		if (currentCD <= 0)
		{
			Spawn();
			// The cooldown is read again at each spawn so rising difficulty takes effect right
			// away.
			currentCD = spawnCooldown * GameController.GetEnemySpawnCooldown();
		}
		else
		{
			currentCD = Mathf.Max(currentCD - Time.deltaTime, 0);
		}
	}
	
	private void Spawn()
	{
		// Set spawn distance
		spawnDistance = Utility.GetCameraRightBorder() + 0.75f;
		
		// Get how many enemies we want to spawn, at random between given values
        int amountToSpawn = Random.Range(minSpawn, maxSpawn + 1);

        // Create a bool array for the positions on the right
        bool[] takenRightPositions = new bool[spawnPositions.Length];

        // Enemy spawn loop
        for (; amountToSpawn > 0; amountToSpawn--)
        {
            // Get spawn position
            int randomPositionIndex;
            do
            {
                // We loop this as we cannot have two enemies spawn on top of each other
                randomPositionIndex = Random.Range(0, takenRightPositions.Length);
            }
            while (takenRightPositions[randomPositionIndex]);
            // Marks the slot so no other enemy in this wave lands on the same height.
            takenRightPositions[randomPositionIndex] = true;
            
            // Get enemy type
            Transform randomEnemy = enemyTypes[Random.Range(0, enemyTypes.Length)];

            // Get proper position for spawning
            Vector3 spawnPosition = new Vector3(spawnDistance, spawnPositions[randomPositionIndex], 0);

            // Get enemy from pooler
            GameObject enemy = EnemyPooler.Instance.GetPooledEnemy(randomEnemy);
            // Position and rotation are set before SetActive so the enemy's OnEnable sees its
            // spawn pose.
            enemy.transform.position = spawnPosition;
            enemy.transform.rotation = randomEnemy.rotation;
            enemy.SetActive(true);
        }
	}

    public void SpawnWave()
    {
        BugSlayer.Slay("Spawning enemy wave in " + GameController.GetEnemySpawnCooldown() + " seconds!");
        StartCoroutine(DoTimedSpawn(GameController.GetEnemySpawnCooldown()));
    }

    private IEnumerator DoTimedSpawn(float cooldown)
    {
        yield return new WaitForSeconds(cooldown);
        Spawn();
    }

	public int GetCurrentStage()
	{
		// The whole part of difficulty: 1 at the start, one more every 40 seconds.
		return Mathf.FloorToInt(GameController.controller.difficulty);
	}
}
