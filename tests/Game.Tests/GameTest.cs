using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine afresh, with its own PlayerPrefs file and the scenes examples/Play builds.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Scenes.PlayerCount = 1;
		Scenes.Register();
		UnityEngine.Random.seed = 7;
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(PlayerPrefs.path);
	}

	protected static void Load(string level, int players = 1)
	{
		Scenes.PlayerCount = players;
		Host.LoadLevel(level);
	}

	// Holds the named inputs (KeyCode names are keys) for that many frames of 1/60 s, then lets go.
	protected static void Run(int frames, params string[] held)
	{
		foreach (string name in held)
			Hold(name, 1);
		for (int i = 0; i < frames && !Host.Quitting; i++)
			Host.Frame(1.0f / 60);
		foreach (string name in held)
			Hold(name, 0);
	}

	protected static void Hold(string name, float value) { Program.Hold(name, value); }

	// What the screen showed in the last frame, as examples/Play prints it.
	protected static string Screen { get { return Program.Describe(Host.Drawn); } }
}
