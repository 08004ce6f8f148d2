using UnityEngine;
using Xunit;

public class SessionTests : GameTest
{
	static GameController C { get { return GameController.controller; } }

	static void Kill(GameObject ship)
	{
		ship.GetComponent<HealthHandler>().Damage(1000);
		Run(2);
	}

	static void EndPlay(int score)
	{
		C.AddScore(score);
		C.lives = 1;
		Kill(PlayerController.Player1);
	}

	// Job 1: lives from startLives; the HUD shows the score, a life icon a life and a bomb icon a bomb.
	[Fact]
	public void HudShowsScoreLivesAndBombs()
	{
		Load("Game");
		Run(1);
		Assert.StartsWith("Score: 0 | Lives: | lifeIcon ×5 | Bombs: | fadeOverlay", Screen);
		C.lives = 3;
		C.bombs = 2;
		C.AddScore(150);
		Run(1);
		Assert.StartsWith("Score: 150 | Lives: | lifeIcon ×3 | Bombs: | bombIcon ×2", Screen);
	}

	// Job 1: difficulty rises 0.025 a second, not while fading; the spawn cooldown factor is (d+1)/d, and 0 at 0.
	[Fact]
	public void DifficultyAndSpawnCooldown()
	{
		Load("Game");
		Run(120);
		Assert.Equal(1.05f, C.difficulty, 3);
		EndPlay(0);
		Run(1, "P1Shoot");
		float d = C.difficulty;
		Run(10);
		Assert.Equal(d, C.difficulty);
		C.difficulty = 2;
		Assert.Equal(1.5f, GameController.GetEnemySpawnCooldown());
		C.difficulty = 0;
		Assert.Equal(0, GameController.GetEnemySpawnCooldown());
	}

	// Job 2: game over turns grayscale; a score that makes the table gives "NEW HIGHSCORE!" and fire loads
	// HighScores, behind a full table of better scores "GAME OVER" and Menu.
	[Theory]
	[InlineData(false, "NEW HIGHSCORE!", "HighScores")]
	[InlineData(true, "GAME OVER", "Menu")]
	public void GameOver(bool fullTable, string text, string level)
	{
		Load("Game");
		for (int i = 0; fullTable && i < 10; i++)
			HighScoreManager.Instance.SaveNewHighScore(1000);
		EndPlay(500);
		Assert.True(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		Assert.StartsWith(text + " | Final Score: 500", Screen);
		Run(1, "P1Shoot");
		Run(30);
		Assert.Equal(level, Application.loadedLevelName);
	}

	// Job 2, slip 4: Escape at game over quits, and the score entered then is kept in PlayerPrefs.
	[Fact]
	public void EscapeAtGameOverKeepsScore()
	{
		Load("Game");
		EndPlay(500);
		Run(1, "Escape");
		Assert.True(Host.Quitting);
		Host.Reset();
		Load("Game");
		Assert.Equal("500", HighScoreManager.Instance.GetHighScoreAtIndex(0));
	}

	// Job 3: the ship moves by axes and joystick and fires its active weapon while fire is held.
	[Fact]
	public void PlayerMovesAndFires()
	{
		Load("Game");
		Run(30, "P1Horizontal", "P1VerticalJoystick", "P1Shoot");
		Assert.True(Vector3.Distance(new Vector3(-7, 5, 0), PlayerController.Player1.transform.position) < 0.01f);
		Assert.NotNull(GameObject.Find("Shot(Clone)"));
	}

	// Job 3: a bomb spends one bomb on a damage explosion with its sound; with none left nothing happens.
	[Fact]
	public void BombSpendsABomb()
	{
		Load("Game");
		Run(1);
		GameObject e = EnemyPooler.Instance.GetPooledEnemy(EnemySpawner.Instance.enemyTypes[0]);
		e.transform.position = new Vector3(-9, 2, 0);
		e.SetActive(true);
		C.bombs = 1;
		Run(1, "P1Bomb");
		Run(20);
		Run(1, "P1Bomb");
		Assert.Equal(0, C.bombs);
		Assert.False(e.activeSelf);
		int bombs = 0;
		foreach (AudioSource s in AudioHandler.Instance.GetComponentsInChildren<AudioSource>())
			bombs += s.played.FindAll(p => p.clip == AudioHandler.Instance.bomb).Count;
		Assert.Equal(1, bombs);
	}

	// Job 3: a death costs a life and respawns the ship at its start with 2 s of invulnerability.
	[Fact]
	public void DeathRespawnsWithInvulnerability()
	{
		Load("Game");
		GameObject p = PlayerController.Player1;
		Run(30, "P1Horizontal");
		Kill(p);
		Assert.Equal(4, C.lives);
		Assert.True(p.activeSelf);
		Assert.Equal(new Vector3(-10, 2, 0), p.transform.position);
		Run(108);
		Kill(p);
		Assert.Equal(4, C.lives);
		Run(10);
		Kill(p);
		Assert.Equal(3, C.lives);
	}

	// Jobs 3 and 2: Player2 plays only in a two-player game, and there the game ends only when both are out.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void Player2OnlyInTwoPlayerGame(int players)
	{
		Load("Game", players);
		Run(1);
		Assert.Equal(players == 2, PlayerController.Player2.activeSelf);
		Assert.Equal(players, PlayerController.Players.Length);
		EndPlay(0);
		Assert.Equal(players == 1, C.GameOver);
	}
}
