using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	static List<GameObject> Active(string tag)
	{
		return EnemyPooler.Instance.Pool.FindAll(e => e.activeSelf && e.tag == tag);
	}

	static GameObject Place(int type, float x)
	{
		GameObject e = EnemyPooler.Instance.GetPooledEnemy(EnemySpawner.Instance.enemyTypes[type]);
		e.transform.position = new Vector3(x, 0, 0);
		e.SetActive(true);
		return e;
	}

	static void Kill(GameObject e)
	{
		e.GetComponent<HealthHandler>().Damage(100);
		Run(2);
		Assert.False(e.activeSelf);
	}

	// Job 4: after 2 s × (d+1)/d at d = 1, a wave of 1 or 2 comes just past the right edge; a kill adds
	// its score.
	[Fact]
	public void WaveComesAndKillScores()
	{
		Load("Game");
		Run(235);
		Assert.Empty(Active("Enemy"));
		Run(10);
		List<GameObject> wave = Active("Enemy");
		Assert.InRange(wave.Count, 1, 2);
		float edge = Utility.GetCameraRightBorder() + 0.75f;
		foreach (GameObject e in wave)
			Assert.InRange(e.transform.position.x, edge - 0.4f, edge);
		Kill(wave[0]);
		Assert.StartsWith("Score: 100 |", Screen);
	}

	// Job 4, slips 1 and 2: pooled enemies are found and reused, and a recycled enemy can be killed again.
	[Fact]
	public void PooledEnemiesReusedAndKillableAgain()
	{
		Load("Game");
		Run(1);
		Kill(Place(0, 0));
		Kill(Place(0, 0));
		Assert.Equal(16, EnemyPooler.Instance.Pool.Count);
		Assert.StartsWith("Score: 200 |", Screen);
	}

	// Job 4, slip 7: SpawnWave brings one wave after the cooldown factor's seconds, each enemy at a free height.
	[Fact]
	public void SpawnWaveSpawnsAfterCooldown()
	{
		Load("Game");
		EnemySpawner s = EnemySpawner.Instance;
		s.enabled = false;
		s.minSpawn = s.maxSpawn = 5;
		s.SpawnWave();
		Run(115);
		Assert.Empty(Active("Enemy"));
		Run(10);
		Assert.Equal(5, Active("Enemy").Select(e => Mathf.Round(e.transform.position.y / 2)).Distinct().Count());
	}

	// Job 4: enemies fly left by their MovementType: straight, weaving or diagonal.
	[Fact]
	public void EnemiesMoveByType()
	{
		Load("Game");
		Run(1);
		Transform f = Place(0, 0).transform, w = Place(1, 0).transform, d = Place(2, 0).transform;
		Run(30);
		Assert.True(Vector3.Distance(f.position, new Vector3(-1, 0, 0)) < 0.01f);
		Assert.True(Vector3.Distance(d.position, new Vector3(-1, 1, 0)) < 0.01f);
		Assert.Equal(-1, w.position.x, 2);
		Assert.InRange(w.position.y, 0.1f, 1);
	}

	// Job 4, find 8: an enemy that was seen is removed 2 s after leaving the view; one not yet seen stays,
	// even when recycled, and a recycled one gets its full 2 s again.
	[Fact]
	public void EnemyRemovedTwoSecondsAfterLeavingView()
	{
		Load("Game");
		Run(1);
		GameObject seen = Place(0, 0), unseen = Place(1, 30);
		Run(2);
		seen.transform.position = new Vector3(-30, 0, 0);
		Run(110);
		Assert.True(seen.activeSelf);
		Run(15);
		Assert.False(seen.activeSelf);
		Assert.True(unseen.activeSelf);
		Assert.Same(seen, Place(0, 30));
		Run(5);
		Assert.True(seen.activeSelf);
		seen.transform.position = Vector3.zero;
		Run(1);
		seen.transform.position = new Vector3(-30, 0, 0);
		Run(5);
		Assert.True(seen.activeSelf);
	}

	// Job 4: a kill adds the enemy's scoreValue; a boss always drops a powerup, an enemy with no chance none.
	[Fact]
	public void KillScoresAndBossDrops()
	{
		Load("Game");
		Run(1);
		PowerupHandler h = PowerupHandler.handler;
		h.powerups = new[] { h.powerups[0] };
		GameObject boss = Place(0, 0), grunt = Place(1, 5);
		boss.GetComponent<Enemy>().boss = true;
		boss.GetComponent<Enemy>().scoreValue = 250;
		grunt.GetComponent<Enemy>().powerupSpawnChance = 0;
		Kill(grunt);
		Assert.Null(GameObject.Find("PowerupShield(Clone)"));
		Kill(boss);
		Assert.NotNull(GameObject.Find("PowerupShield(Clone)"));
		Assert.StartsWith("Score: 350 |", Screen);
	}

	// Job 5: asteroids come within 3 s and fly left; one is gone once out of view.
	[Fact]
	public void AsteroidsComeAndGo()
	{
		Load("Game");
		Run(200);
		GameObject r = Active("Neutral")[0];
		Assert.True(r.transform.rigidbody.velocity.x < 0 && r.transform.renderer.isVisible);
		r.transform.position = new Vector3(-30, 0, 0);
		Run(1);
		Assert.False(r.activeSelf);
	}

	// Job 5: each wave is 1 to stage asteroids in free lanes at the right edge, launched left at startForce.
	[Fact]
	public void AsteroidWaves()
	{
		Load("Game");
		GameController.controller.difficulty = 3.5f;
		float edge = Utility.GetCameraRightBorder() + 0.75f;
		float[] lanes = { -5, -3, -1, 1, 3, 5 };
		List<GameObject> before = new List<GameObject>();
		for (int f = 0; f < 480; f++)
		{
			Run(1);
			List<GameObject> wave = Active("Neutral").Except(before).ToList();
			before = Active("Neutral");
			Assert.InRange(wave.Count, 0, 3);
			Assert.Equal(wave.Count, wave.Select(r => r.transform.position.y).Distinct().Count());
			foreach (GameObject r in wave)
			{
				Assert.Equal(edge, r.transform.position.x, 3);
				Assert.Contains(r.transform.position.y, lanes);
				Assert.Equal(3, r.transform.rigidbody.velocity.magnitude, 3);
				Assert.True(r.transform.rigidbody.velocity.x < 0);
			}
		}
	}
}
