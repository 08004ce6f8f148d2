// A stand-in for the Unity engine: Application, Time, Screen, Input, PlayerPrefs, Debug, Resources
// and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static bool isLoadingLevel { get { return Host.pendingLevel != null; } }
		public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); } }

		// The load happens at the end of the frame.
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static void Quit()
		{
			Host.SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
			Host.Quitting = true;
		}

		// Writes a blank PNG of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(folder);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				// Each row is a filter byte plus three zero bytes per pixel, so the file is always
				// black. Unity writes the rendered frame.
				byte[] row = new byte[1 + Screen.width * 3];
				for (int y = 0; y < Screen.height; y++)
					z.Write(row, 0, row.Length);
			}
			using (FileStream file = File.Create(filename))
			{
				file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				MemoryStream header = new MemoryStream();
				WriteInt(header, Screen.width);
				WriteInt(header, Screen.height);
				header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
				WriteChunk(file, "IHDR", header.ToArray());
				WriteChunk(file, "IDAT", pixels.ToArray());
				WriteChunk(file, "IEND", new byte[0]);
			}
		}

		static void WriteInt(Stream s, int v)
		{
			s.Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
			data.CopyTo(typed, 4);
			WriteInt(s, data.Length);
			s.Write(typed, 0, typed.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, settable fields. In Unity these are read-only properties that report the real
		/// window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
	}

	/// <summary>
	/// Only a few keys exist here, numbered from 0. Unity's KeyCode has many more, with values such
	/// as Backspace = 8.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	// A named input or key holds the value the host set; "down" is the frame it turned non-zero.
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>();
		static readonly HashSet<string> axesBefore = new HashSet<string>();
		static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();

		internal static void Advance()
		{
			axesBefore.Clear();
			foreach (KeyValuePair<string, float> a in axes)
				if (a.Value != 0)
					axesBefore.Add(a.Key);
			keysBefore.Clear();
			foreach (KeyValuePair<KeyCode, bool> k in keys)
				if (k.Value)
					keysBefore.Add(k.Key);
		}

		/// <summary>
		/// An unknown name gives 0, and a held value returns at once. Unity throws for an axis that
		/// is not set up and smooths keyboard axes over time.
		/// </summary>
		public static float GetAxis(string axisName) { float v; axes.TryGetValue(axisName, out v); return v; }
		public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0; }
		public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && !axesBefore.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { bool v; keys.TryGetValue(key, out v); return v; }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key) && !keysBefore.Contains(key); }
	}

	// Kept in a text file, a line a key; read at first use, written on Save and at quit.
	public static class PlayerPrefs
	{
		static string file = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		/// <summary>The file the preferences are kept in (stand-in only).</summary>
		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values)
				text.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(file, text.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.Resource(path); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}
}
