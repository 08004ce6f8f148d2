using System.Linq;
using UnityEngine;
using Xunit;

public class HighScoreTests : GameTest
{
	static HighScoreNameSelector P1 { get { return GameObject.Find("NameSelectorPlayer1").GetComponent<HighScoreNameSelector>(); } }

	// The HighScores scene with a new row of that score being entered.
	static void Enter(int score, int players = 1)
	{
		Load("HighScores", players);
		HighScoreManager.Instance.SaveNewHighScore(score);
		Load("HighScores", players);
		Run(1);
	}

	static void Press(string name, float value, int frames = 1)
	{
		Hold(name, value);
		Run(frames);
		Hold(name, 0);
		Run(1);
	}

	// Job 16: a game-over score enters the table, is saved at quit and shown at the next start.
	[Fact]
	public void GameOverScoreIsKeptForNextStart()
	{
		Load("Game");
		GameController.controller.AddScore(1234);
		GameController.controller.lives = 1;
		PlayerController.Player1.GetComponent<HealthHandler>().Damage(1000);
		Run(3);
		Assert.StartsWith("NEW HIGHSCORE!", Screen);
		Run(1, "P1Shoot");
		Run(30);
		Assert.Equal("HIGH SCORES | 1234 | : | P | L | 1 | overlay", Screen);
		Run(1, "Escape");
		string prefs = PlayerPrefs.path;
		Host.Reset();
		PlayerPrefs.path = prefs;
		Scenes.Register();
		Load("HighScores");
		Run(1);
		Assert.Equal("HIGH SCORES | 1234 | : | PL1 | Press [Fire1] to return to Main Menu. | overlay", Screen);
	}

	// Job 16: an unreadable save is an empty table; qualifying with free rows and when full; insertion order, trimming, text, P clears.
	[Fact]
	public void TableRules()
	{
		PlayerPrefs.SetString("HighScoreTable", "garbage");
		Load("Game");
		HighScoreManager m = HighScoreManager.Instance;
		Assert.Empty(m.GetHighScoreTable());
		m.maxEntries = 3;
		Assert.True(m.IsNewHighScore(0));
		foreach (int s in new[] { 100, 300, 200 })
			m.SaveNewHighScore(s);
		Assert.False(m.IsNewHighScore(100));
		Assert.True(m.IsNewHighScore(101));
		m.SaveNewHighScore(200);
		Assert.Equal(1, m.CurrentSelectionIndex);
		string[,] t = m.GetHighScoreTable();
		Assert.Equal(new[] { "300", "200", "200" }, Enumerable.Range(0, 3).Select(i => t[i, 0]));
		Assert.Equal(" 1st:     300  -          \n\n 3rd:     200  -          \n", m.GetHighScoreTableText());
		Run(1, "P");
		Assert.Empty(m.GetHighScoreTable());
	}

	// Job 17: browse and move with the buttons, wrapping; fire saves the name and fades to Menu.
	[Fact]
	public void NameIsEnteredAndSaved()
	{
		Enter(500);
		Press("P1Vertical", -1);
		Press("P1Horizontal", -1);
		Press("P1Vertical", 1);
		Assert.Equal("HIGH SCORES | 500 | : | O | L | 2 | overlay", Screen);
		Run(1, "P1Shoot");
		Run(20);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(" 1st:     500  -  OL2        \n", HighScoreManager.Instance.GetHighScoreTableText());
	}

	// Job 17: characters and positions wrap at both ends; joystick axes move once a push past their thresholds.
	[Fact]
	public void SelectorWrapsAndJoystickThresholds()
	{
		Enter(500);
		for (int i = 0; i < 16; i++)
			Press("P1Vertical", -1);
		Assert.Equal("-L1", P1.PlayerName);
		Press("P1Vertical", 1);
		Assert.Equal("AL1", P1.PlayerName);
		Press("P1Horizontal", -1);
		Assert.Equal(2, P1.SelectingAt);
		Press("P1Horizontal", 1);
		Assert.Equal(0, P1.SelectingAt);
		Press("P1VerticalJoystick", 0.3f, 5);
		Assert.Equal("AL1", P1.PlayerName);
		Press("P1VerticalJoystick", 0.5f, 5);
		Press("P1VerticalJoystick", 0.5f, 5);
		Assert.Equal("CL1", P1.PlayerName);
		Press("P1HorizontalJoystick", 0.7f, 5);
		Assert.Equal(0, P1.SelectingAt);
		Press("P1HorizontalJoystick", -0.9f, 5);
		Assert.Equal(2, P1.SelectingAt);
	}

	// Job 17: with one player either fire confirms; with two, both must; the names go into the row.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void FireConfirms(int players)
	{
		Enter(500, players);
		Run(1, "P2Shoot");
		Run(20);
		Assert.Equal(players == 1 ? "Menu" : "HighScores", Application.loadedLevelName);
		Run(1, "P1Shoot");
		Run(20);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(players == 1 ? "PL1" : "PL1 & PL2", HighScoreManager.Instance.GetNamesAtIndex(0));
	}
}
