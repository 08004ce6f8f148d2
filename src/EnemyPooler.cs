using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a fixed set of inactive enemies per prefab and hands them out by name, growing a prefab's
/// pool only when that prefab has willGrow set.
/// </summary>
public class EnemyPooler : MonoBehaviour
{
    public static EnemyPooler Instance;

    public List<GameObject> Pool { get; private set; }

    [System.Serializable]
    public struct PooledEnemy
    {
        public GameObject enemyPrefab;
        public int pooledAmount;
        public bool willGrow;
    }
    public PooledEnemy[] pooledEnemySettings;

    private Transform myTrans;

    private void Awake()
    {
        if (!Instance)
        {
            // Only the first pooler to wake becomes Instance; later ones keep running but are not
            // reached through Instance.
            Instance = this;
        }
        myTrans = transform;
    }

    private void Start() 
    {
        Pool = new List<GameObject>();
        for (int i = 0; i < pooledEnemySettings.Length; i++)
        {
            for (int a = 0; a < pooledEnemySettings[i].pooledAmount; a++)
            {
                // Instantiated copies are named after the prefab plus "(Clone)", which
                // GetPooledEnemy's lookup adds to enemyType.name.
                GameObject enemy = Instantiate(pooledEnemySettings[i].enemyPrefab) as GameObject;
                enemy.transform.parent = myTrans;
                enemy.SetActive(false);
                Pool.Add(enemy);
            }
        }
    }

    /// <summary>
    /// Returns an inactive pooled copy of enemyType, a newly grown one if the matching
    /// prefab may grow, or null when neither is possible.
    /// </summary>
    public GameObject GetPooledEnemy(Transform enemyType)
    {
        // Get a disabled enemy of a certain type
        GameObject enemy = Pool.FindAll(obj => obj.name == enemyType.name + "(Clone)"
            ).Find(obj => obj.activeInHierarchy == false
                );
        if (enemy) return enemy;

        // We were not able to find an inactive enemy of whatever type we wanted, so we check to see if any enemy prefabs are set to grow if need be,
        // and grow said pool if they are all active.
        for (int i = 0; i < pooledEnemySettings.Length; i++)
        {
            // This compares the prefab's name; the search above compares it plus "(Clone)".
            if (pooledEnemySettings[i].enemyPrefab.name == enemyType.name)
            {
                if (pooledEnemySettings[i].willGrow)
                {
                    GameObject newEnemy = Instantiate(pooledEnemySettings[i].enemyPrefab) as GameObject;
                    newEnemy.transform.parent = myTrans;
                    // A grown enemy is returned still active, unlike the pooled ones made in
                    // Start.
                    Pool.Add(newEnemy);
                    return newEnemy;
                }
            }
        }
        return null;
    }

    public static Vector3 GetClosestEnemyPosition(Vector3 targetPosition)
    {
        Transform closestEnemy = Instance.GetClosestEnemy(targetPosition);
        if (closestEnemy == null)
        {
            // With no active enemy the target's own position comes back, so callers aiming at it
            // get a zero offset rather than a null.
            return targetPosition;
        }

        return closestEnemy.position;
    }

    public Transform GetClosestEnemy(Vector3 targetPosition)
    {
        // Uses activeSelf, unlike GetPooledEnemy's activeInHierarchy, so a child counts here even
        // if this pooler itself is disabled.
        List<GameObject> activeEnemies = Pool.FindAll(obj => 
            obj.activeSelf
        );

        // If no enemies are active, return null
        if (activeEnemies.Count == 0)
            return null;
        
        // Set the first enemy as closest
        Transform closestEnemy = activeEnemies[0].transform;

        // Find the nearest enemy inside the list of active enemies defined above
        foreach (GameObject enemy in activeEnemies)
        {
            // Ties keep the earlier enemy, as the comparison is strictly less than.
            if (Vector3.Distance(enemy.transform.position, targetPosition) < Vector3.Distance(closestEnemy.position, targetPosition))
                closestEnemy = enemy.transform;
        }
        
        return closestEnemy;
    }

    public Transform[] GetActiveEnemies()
    {
        List<GameObject> activeEnemies = Pool.FindAll(obj => 
            obj.activeSelf
        );

        // An empty array, never null, comes back when nothing is active.
        Transform[] enemyTransforms = new Transform[activeEnemies.Count];
        if (enemyTransforms.Length > 0)
        {
            for (int i = 0; i < enemyTransforms.Length; i++)
            {
                enemyTransforms[i] = activeEnemies[i].transform;
            }
        }

        return enemyTransforms;
    }
}
