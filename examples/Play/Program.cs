using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The host's part: loads a scene, feeds typed input a line at a time and prints what the screen shows.
// A line is "<frames> [Name[=value] ...]": the named inputs (or keys) are held for that many frames.
public static class Program
{
	public static int Main(string[] args)
	{
		string level = args.Length > 0 ? args[0] : "Game";
		Scenes.PlayerCount = args.Length > 1 ? int.Parse(args[1]) : 1;
		Scenes.Register();
		Host.LoadLevel(level);
		string lastScreen = null;
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			List<string> held = new List<string>();
			for (int i = 1; i < words.Length; i++)
			{
				string[] pair = words[i].Split('=');
				float value = pair.Length > 1 ? float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture) : 1;
				Hold(pair[0], value);
				held.Add(pair[0]);
			}
			for (int frame = int.Parse(words[0]); frame > 0 && !Host.Quitting; frame--)
			{
				Host.Frame(1.0f / 60);
				string screen = Describe(Host.Drawn);
				if (screen != lastScreen)
					Console.WriteLine(Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "s | " + screen);
				lastScreen = screen;
			}
			foreach (string name in held)
				Hold(name, 0);
		}
		if (!Host.Quitting)
			Application.Quit();
		return 0;
	}

	// A KeyCode name is a key, any other name an input.
	public static void Hold(string name, float value)
	{
		KeyCode key;
		if (Enum.TryParse(name, out key))
			Host.SetKey(key, value != 0);
		else
			Host.SetInput(name, value);
	}

	// Each label's text and each texture's name, runs of the same shown once with ×N.
	public static string Describe(List<string> drawn)
	{
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < drawn.Count; )
		{
			int run = 1;
			while (i + run < drawn.Count && drawn[i + run] == drawn[i])
				run++;
			if (text.Length > 0)
				text.Append(" | ");
			text.Append(drawn[i].Trim().Replace("\n", " / "));
			if (run > 1)
				text.Append(" ×" + run);
			i += run;
		}
		return text.ToString();
	}
}
