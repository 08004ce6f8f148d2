using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Persistent store of the high-score list; CurrentSelectionIndex marks the row whose names are
/// being entered, and -1 means none.
/// </summary>
public class HighScoreManager : MonoBehaviour
{
	public static HighScoreManager Instance;
	
	//Cached references
	private HighScoreNameSelector player1Selector;
	private HighScoreNameSelector player2Selector;
	
	public bool AddingNewEntry
	{
		get	{ return CurrentSelectionIndex != -1; }
	}
	
	public int CurrentSelectionIndex { get; private set; }
	
	public string PreviousPlayerDefaultName { get; private set; }
	public string PreviousPlayer1Name { get; private set; }
	public string PreviousPlayer2Name { get; private set; }
	
	//Internal List
	[Serializable]
	public struct ScoreEntry
	{
		public string name1, name2;
		public int score;
	}
	
	public int maxEntries = 10;
	public string highScoreRegistryKey = "HighScoreTable";
	private List<ScoreEntry> highScores = new List<ScoreEntry>();
	
	void Awake ()
	{
		if(!Instance)
			Instance = this;
		
		// Survives scene loads so the score taken in gameplay is still there on the high-score
		// screen.
		DontDestroyOnLoad(gameObject);
		
		LoadHighScores();
		
		CurrentSelectionIndex = -1;
		PreviousPlayerDefaultName = "None";
		PreviousPlayer1Name = PreviousPlayerDefaultName;
		PreviousPlayer2Name = PreviousPlayerDefaultName;
	}
	
	void LoadHighScores ()
	{
		//Check if there is saved information, otherwise set up a intital gradient
		string rawTable = PlayerPrefs.GetString(highScoreRegistryKey); //Load PlayerPref string
		
		//If it isn't null or anything, read the raw string back into a List<ScoreEntry>
		if(!string.IsNullOrEmpty(rawTable))
		{
			try
			{
				// The saved format is an entry count followed by name1, name2 and score for each
				// entry, written by OnApplicationQuit.
				BinaryReader reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(rawTable)));
				int entryCount = reader.ReadInt32();
				List<ScoreEntry> loadedScores = new List<ScoreEntry>();
				
				for (int i = 0; i < entryCount; i++)
					loadedScores.Add(new ScoreEntry() { name1 = reader.ReadString(), name2 = reader.ReadString(), score = reader.ReadInt32() });
				
				// Assigned only after a full read, so a truncated save leaves the list empty
				// instead of half-filled.
				highScores = loadedScores;
			}
			catch (Exception)
			{
				//Unreadable saved table, keep the empty list
			}
		}
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.P))
		{
			highScores.Clear();
			print("HIGHSCORES CLEARED!");
		}
	}
	
	public bool IsNewHighScore (int playerScore)
	{
		// While the table has free rows, any score qualifies, even 0.
		if(highScores.Count < maxEntries)
			return true;
		
		return highScores.Exists(x => x.score < playerScore);
	}
	
	//Make a new list entry with the supplied list index and player's score.
	public void SaveNewHighScore (int playerScore)
	{
		//Determine the last element whose score is below the player's score.
		int insertIndex = highScores.FindLastIndex(x => x.score > playerScore);
		CurrentSelectionIndex = insertIndex + 1;
		
		//Only place anything in the list if it fits within the maxEntries limit
		if(CurrentSelectionIndex < maxEntries)
		{
			// Names start empty; GetNamesAtIndex treats an empty name2 as a one-player entry.
			highScores.Insert(CurrentSelectionIndex, new ScoreEntry() { name1 = string.Empty, name2 = string.Empty, score = playerScore });
			
			//If list is too long, cut the end of it off
			if(highScores.Count > maxEntries)
				highScores.RemoveRange(maxEntries, highScores.Count - maxEntries);
		}
	}
	
	/// <summary>
	/// Needs an entry in progress and the selectors, which are only cached once GetRawNewEntryTexts
	/// has run; OnApplicationQuit skips it without them, leaving the names empty.
	/// </summary>
	public void SaveHighScorePlayerNames ()
	{
		//Cache scoreEntry element in highScores and determine what the new name is
		ScoreEntry entry = highScores[CurrentSelectionIndex];
		PreviousPlayer1Name = player1Selector.PlayerName;
		entry.name1 = PreviousPlayer1Name;
		
		//Only include player2 for two players
		if(Settings.Instance.playerCount == 2)
		{
			PreviousPlayer2Name = player2Selector.PlayerName;
			entry.name2 = PreviousPlayer2Name;
		}

		// ScoreEntry is a struct, so the edited copy must be written back into the list.
		highScores[CurrentSelectionIndex] = entry;
		
		//Reset
		CurrentSelectionIndex = -1;
	}

	public string GetHighScoreAtIndex (int index)
	{
		ScoreEntry entry = highScores[index];
		return entry.score.ToString();
	}
	
	public string GetNamesAtIndex (int index)
	{
		if(highScores[index].name2 == string.Empty)
			return highScores[index].name1;
		
		return highScores[index].name1 + " & " + highScores[index].name2;
	}
	
	public string[,] GetHighScoreTable ()
	{
		//Use highScore list as anchor for size of string array
		string[,] table = new string[highScores.Count, 2];
		
		//Enter data into game array
		for (int i = 0; i < highScores.Count; i++)
		{
			table[i, 0] = GetHighScoreAtIndex(i);
			table[i, 1] = GetNamesAtIndex(i);
		}

		return table;
	}
	
	public string GetHighScoreTableText ()
	{
		string highScoreTable = string.Empty;
		int indexVisual = 1;
		
		//Text entry either entry string or new entry string in the right slot
		for (int i = 0; i < highScores.Count; i++)
		{
			if(i == CurrentSelectionIndex && AddingNewEntry)
			{
				highScoreTable += "\n";
				indexVisual++;
			}
			else
			{
				//Get the score and make it a certain length before writing onto final table string.
				string entryText = highScores[i].score.ToString();
				// Scores are left-padded to 7 characters, e.g. 4200 becomes "   4200".
				while(entryText.Length < 7) { entryText = " " + entryText; }
				
				entryText = Utility.IntToRunningNumber(indexVisual) + ": " + entryText;
				if(indexVisual <= 9) { entryText = " " + entryText; }
				
				if(highScores[i].name2 == string.Empty)
					highScoreTable += entryText + "  -  " + highScores[i].name1 + "        \n";
				else
					highScoreTable += entryText + "  -  " + highScores[i].name1 + " and " + highScores[i].name2 + "\n";
				
				indexVisual++;
			}
		}
		
		return highScoreTable;
	}
	
	public string[] GetRawNewEntryTexts ()
	{
		//Print highlighted text entry as char array for manual control over it, 0123 and 012345
		//Just retrieve players' names' chars
		
		//Cache selectors for regular use to afforadble cost
		if(!player1Selector && !player2Selector)
		{
			player1Selector = GameObject.Find("NameSelectorPlayer1").GetComponent<HighScoreNameSelector>();
			player2Selector = GameObject.Find("NameSelectorPlayer2").GetComponent<HighScoreNameSelector>();
		}
		
		//Format 012[score reserved only clear]4567: [4 5 6 and 1 2 3]
		string[] highlightedTextEntry = new string[7]; //init 0123s456
		
		//First entry is always score which is clear (not editable in colour)
		string scoreText = highScores[CurrentSelectionIndex].score.ToString();
		// Names must be at least three characters, or Substring throws.
		highlightedTextEntry[1] += player1Selector.PlayerName.Substring(0, 1);
		highlightedTextEntry[2] += player1Selector.PlayerName.Substring(1, 1);
		highlightedTextEntry[3] += player1Selector.PlayerName.Substring(2, 1);
		
		if(Settings.Instance.playerCount == 1)
		{
			highlightedTextEntry[0] += scoreText;
		}
		else
		{
			highlightedTextEntry[0] += scoreText;
			highlightedTextEntry[4] += player2Selector.PlayerName.Substring(0, 1);
			highlightedTextEntry[5] += player2Selector.PlayerName.Substring(1, 1);
			highlightedTextEntry[6] += player2Selector.PlayerName.Substring(2, 1);
		}
		
		return highlightedTextEntry;
	}
	
	public string[] GetNewEntryTexts ()
	{
		//Print highlighted text entry as char array for manual control over it, 0123 and 012345
		//Just retreive player names specifically for GUI
		
		//Cache selectors for regular use to afforadble cost
		if(!player1Selector && !player2Selector)
		{
			player1Selector = GameObject.Find("NameSelectorPlayer1").GetComponent<HighScoreNameSelector>();
			player2Selector = GameObject.Find("NameSelectorPlayer2").GetComponent<HighScoreNameSelector>();
		}
		
		//Format [score reserved only clear]  -      and    
		string[] highlightedTextEntry = new string[7]; //init 0123s456
		
		//First entry is always score which is clear (not editable in colour)
		string scoreText = highScores[CurrentSelectionIndex].score.ToString();
		while(scoreText.Length < 7) { scoreText = " " + scoreText; }
		scoreText = Utility.IntToRunningNumber(CurrentSelectionIndex + 1) + ": " + scoreText;
		// Rows 1–9 get a leading space so they line up with row 10.
		if(CurrentSelectionIndex + 1 <= 9) { scoreText = " " + scoreText; }
		
		highlightedTextEntry[1] += player1Selector.PlayerName.Substring(0, 1);
		highlightedTextEntry[2] += player1Selector.PlayerName.Substring(1, 1);
		highlightedTextEntry[3] += player1Selector.PlayerName.Substring(2, 1);
		
		if(Settings.Instance.playerCount == 1)
		{
			highlightedTextEntry[0] += scoreText + "  -             \n";
		}
		else
		{
			highlightedTextEntry[0] += scoreText + "  -      and    \n";
			highlightedTextEntry[4] += player2Selector.PlayerName.Substring(0, 1);
			highlightedTextEntry[5] += player2Selector.PlayerName.Substring(1, 1);
			highlightedTextEntry[6] += player2Selector.PlayerName.Substring(2, 1);
		}
		
		return highlightedTextEntry;
	}
	
	void OnApplicationQuit ()
	{
		//Make sure name information is saved, if the name selectors were ever found
		if(AddingNewEntry && player1Selector)
			SaveHighScorePlayerNames();
		
		//Create a binary writer
		MemoryStream memStream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(memStream);
		
		//Write the list entry by entry...
		writer.Write(highScores.Count);
		foreach(ScoreEntry entry in highScores)
		{
			// Nulls are written as empty strings because BinaryWriter cannot write a null string.
			writer.Write(entry.name1 ?? string.Empty);
			writer.Write(entry.name2 ?? string.Empty);
			writer.Write(entry.score);
		}
		writer.Flush();
		
		//And save the written list, as a Base64 string into PlayerPrefs
		PlayerPrefs.SetString(highScoreRegistryKey, Convert.ToBase64String(memStream.ToArray()));
	}
}
