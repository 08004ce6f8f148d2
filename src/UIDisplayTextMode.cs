/*
 * The kinds of text screen the UI can show.
 */
using UnityEngine;

public enum UIDisplayTextMode {
	PlayerStats,
	GameOverNoScore,
	GameOverHighScore,
	HighScoreTable
}
