/*
 * Draws the high-score screen with the immediate-mode GUI and lets one or two players finish a
 * newly inserted entry before fading back to the menu. Start builds the styles and, when
 * HighScoreManager has an entry in progress, takes its raw texts. Update fades the overlay in,
 * toggles each player's done flag and starts the fade-out once enough players are done. OnGUI
 * draws the table, with the editable row coloured by each selector's cursor, then the overlay on
 * top.
 */
using UnityEngine;

public class HighScoreGUI : MonoBehaviour
{
	public static HighScoreGUI Instance;
	
	//GUI info
	public Font font;
	public Texture2D overlay;
	private GUIStyle highScoreTableStyle;
	private GUIStyle newEntryRowStyle;
	private GUIStyle player1Style;
	private GUIStyle player2Style;
	private GUIStyle selectedPlayer1Style;
	private GUIStyle selectedPlayer2Style;
	private GUIStyle finishedEntryStyle;
	
	//GUI helper variables
	private HighScoreNameSelector player1Selector;
	private HighScoreNameSelector player2Selector;
	/// <summary>
	/// Starts above 1, so at 3 per second the overlay stays fully covering for about 0.07 s and is
	/// gone after 0.4 s.
	/// </summary>
	private float fadeOpacity = 1.2f;
	
	public bool IsFading { get; private set; }
	/// <summary>
	/// Name selectors replace this array after each character change, so the drawn row follows
	/// their edits.
	/// </summary>
	public string[] NewEntryTexts { get; set; }
	/// <summary>
	/// Name selectors read these flags and stop taking input for a player whose flag is set.
	/// </summary>
	public bool Player1Done { get; private set; }
	public bool Player2Done { get; private set; }
	
	void Awake ()
	{
		//Check for Instances
		if(!Instance)
			Instance = this;
		
		//Instantiate hs prefab if not good enough
		if(!GameObject.Find("HighScores(Clone)"))
			Instantiate(Resources.Load("HighScores"));
		
		//Get the components
		player1Selector = GameObject.Find("NameSelectorPlayer1").GetComponent<HighScoreNameSelector>();
		player2Selector = GameObject.Find("NameSelectorPlayer2").GetComponent<HighScoreNameSelector>();
	}

	void Start ()
	{
		SetupTextStyles();
		
		// Otherwise NewEntryTexts stays unset; DrawHighScores reads it only on the row equal to
		// CurrentSelectionIndex, which is then -1 and matches none.
		if(HighScoreManager.Instance.AddingNewEntry)
		{
			//Get the high score table with new Entry highlighted (CurrentSelectionIndex != -1)
			// Indexed 0 for score, 1–3 for player 1 and 4–6 for player 2.
			NewEntryTexts = HighScoreManager.Instance.GetRawNewEntryTexts();
		}
		
		//Set False case
		IsFading = false;
		Player1Done = false;
		Player2Done = false;
	}
	
	/// <summary>
	/// Every style uses the same font at size 24 and differs only in alignment and colour: blue for
	/// player 1, red for player 2, white for selected letters, finished entries and the new row's
	/// score.
	/// </summary>
	void SetupTextStyles ()
	{
		//Styles
		highScoreTableStyle = new GUIStyle();
		highScoreTableStyle.alignment = TextAnchor.MiddleLeft;
		highScoreTableStyle.normal.textColor = new Color(0.75f, 0.75f, 0.75f, 0.75f);
		highScoreTableStyle.fontSize = 24;
		highScoreTableStyle.font = font;
		
		newEntryRowStyle = new GUIStyle();
		newEntryRowStyle.alignment = TextAnchor.MiddleRight;
		newEntryRowStyle.normal.textColor = Color.white;
		newEntryRowStyle.fontSize = 24;
		newEntryRowStyle.font = font;
		
		finishedEntryStyle = new GUIStyle();
		finishedEntryStyle.alignment = TextAnchor.MiddleLeft;
		finishedEntryStyle.normal.textColor = Color.white;
		finishedEntryStyle.fontSize = 24;
		finishedEntryStyle.font = font;
		
		player1Style = new GUIStyle();
		player1Style.alignment = TextAnchor.MiddleLeft;
		player1Style.normal.textColor = Color.blue;
		player1Style.fontSize = 24;
		player1Style.font = font;
		
		player2Style = new GUIStyle();
		player2Style.alignment = TextAnchor.MiddleLeft;
		player2Style.normal.textColor = Color.red;
		player2Style.fontSize = 24;
		player2Style.font = font;
		
		selectedPlayer1Style = new GUIStyle();
		selectedPlayer1Style.alignment = TextAnchor.MiddleLeft;
		selectedPlayer1Style.normal.textColor = Color.white;
		selectedPlayer1Style.fontSize = 24;
		selectedPlayer1Style.font = font;
		
		selectedPlayer2Style = new GUIStyle();
		selectedPlayer2Style.alignment = TextAnchor.MiddleLeft;
		selectedPlayer2Style.normal.textColor = Color.white;
		selectedPlayer2Style.fontSize = 24;
		selectedPlayer2Style.font = font;
	}
	
	void Update ()
	{
		if(IsFading)
		{
			// The fade-out climbs from wherever the fade-in left off, so from 0 it reaches 1 and
			// loads the menu in about a third of a second.
			fadeOpacity += Time.deltaTime * 3;
			
			if(fadeOpacity >= 1)
				Application.LoadLevel("Menu");
		}
		
		else
		{
			//Start fading out from fade in
			if(!Application.isLoadingLevel && fadeOpacity > 0)
				fadeOpacity -= Time.deltaTime * 3;

			// Each press toggles, so a second press takes a player out of done and lets them edit
			// again.
			if(Input.GetButtonDown("P1Shoot") || Input.GetButtonDown("P1ShootJoystick"))
				Player1Done = !Player1Done;
			
			if(Input.GetButtonDown("P2Shoot") || Input.GetButtonDown("P2ShootJoystick"))
				Player2Done = !Player2Done;
			
			// With one player either flag ends the screen; with two, both must be set at once.
			if(Settings.Instance.playerCount == 1)
			{
				if(Player1Done || Player2Done)
					QuitHighScores();
			}
			else
			{
				if(Player1Done && Player2Done)
					QuitHighScores();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	
	/// <summary>
	/// Setting IsFading moves Update into its fade branch, so the done toggles stop and this runs
	/// only once.
	/// </summary>
	void QuitHighScores ()
	{
		if(HighScoreManager.Instance.AddingNewEntry)
			HighScoreManager.Instance.SaveHighScorePlayerNames();
		
		PersistentEffects.Instance.MenuSelect();
		IsFading = true;
	}
	
	void OnGUI ()
	{
		DrawHighScores();
		FadeOverlay();
	}
	
	void DrawHighScores ()
	{
		//Intialize local variables
		string[,] table = HighScoreManager.Instance.GetHighScoreTable();
		// This is the same GUIStyle object as highScoreTableStyle, so each alignment or size
		// change below persists and is undone after use, e.g. fontSize 24 doubled to 48 for the
		// header, then halved back.
		GUIStyle highScores = highScoreTableStyle;
		Vector2 charSize = highScores.CalcSize(new GUIContent("X"));
		float lineHeight = charSize.y;
		float charWidth = charSize.x;
		
		//Draw the header
		highScores.alignment = TextAnchor.MiddleCenter;
		highScores.fontSize *= 2;
		GUI.Label(new Rect(0, Screen.height / 2 - 7.5f * lineHeight, Screen.width, lineHeight * 2), "HIGH SCORES", highScores);
		highScores.fontSize /= 2;
		
		//Draw the table of that they are, centered in Screen.width/2 and Screen.height/2
		for (int tableIndex = 0; tableIndex < table.GetLength(0); tableIndex++)
		{
			//Draw this row in white text if it has the newEntry highlight, otherwise show in normal white text.
			if(tableIndex == HighScoreManager.Instance.CurrentSelectionIndex)
			{
				//Draw text from RIGHT that is interactable
				GUI.Label(new Rect(0, Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width / 2 - 16, lineHeight), NewEntryTexts[0], newEntryRowStyle);
				highScores.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect(0, Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width, lineHeight), ":", highScores);
				
				if(Settings.Instance.playerCount == 2)
				{
					highScores.alignment = TextAnchor.MiddleLeft;
					GUI.Label(new Rect(Screen.width / 2 + 16, Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width / 2 - 16, lineHeight), "    &", highScores);
				}
				
				// Letters are spaced one "X" width apart from 16 pixels right of centre: player
				// 1's indices 1 to 3 at offsets 0 to 2, player 2's indices 4 to 6 at offsets 6 to
				// 8, past the ampersand label.
				for (int charIndex = 1; charIndex < NewEntryTexts.Length; charIndex++)
				{
					if(charIndex <= 3)
						GUI.Label(new Rect(Screen.width / 2 + 16 + charWidth * (charIndex - 1), Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width / 2 - 16, lineHeight), NewEntryTexts[charIndex], GetCharacterStyle(charIndex - 1, player1Selector));
					else if(Settings.Instance.playerCount == 2)
						GUI.Label(new Rect(Screen.width / 2 + 16 + charWidth * (charIndex + 2), Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width / 2 - 16, lineHeight), NewEntryTexts[charIndex], GetCharacterStyle(charIndex - 1, player2Selector));
				}
			}
			
			else
			{
				//Draw text from RIGHT
				highScores.alignment = TextAnchor.MiddleRight;
				// Each row sits (tableIndex - 5) lines from the screen centre, so ten rows run
				// from 5 above to 4 below; scores end 16 pixels left of centre and names start 16
				// pixels right of it.
				GUI.Label(new Rect(0, Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width / 2 - 16, lineHeight), table[tableIndex, 0], highScores);
				highScores.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect(0, Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width, lineHeight), ":", highScores);
				highScores.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect(Screen.width / 2 + 16, Screen.height / 2 + (tableIndex - 5) * lineHeight, Screen.width / 2 - 16, lineHeight), table[tableIndex, 1], highScores);
				
				//Draw sustenance text
				highScores.alignment = TextAnchor.MiddleCenter;
				// The hint fills the bottom fifth of the screen at size 32, then the shared style
				// goes back to 24.
				highScores.fontSize += 8;
				GUI.Label(new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height * 0.2f), "Press [Fire1] to return to Main Menu.", highScores);
				highScores.fontSize -= 8;
			}
		}
	}
	
	/// <summary>
	/// characterPosition is the letter's place in the row, 0 to 5; player 2's places 3 to 5 are
	/// shifted down by 3 to match its SelectingAt of 0 to 2. A finished player's letters all use
	/// the plain white style.
	/// </summary>
	GUIStyle GetCharacterStyle (int characterPosition, HighScoreNameSelector instance)
	{
		//Player one Highlight its colour if selected
		if(instance.player == PlayerNumber.Player1)
		{
			if(Player1Done)
				return finishedEntryStyle;
			else if(instance.SelectingAt == characterPosition)
				return selectedPlayer1Style;
			else
				return player1Style;
		}
		
		//Player two Highlight its colour if selected)
		else
		{
			if(Player2Done)
				return finishedEntryStyle;
			else if(instance.SelectingAt == characterPosition - 3)
				return selectedPlayer2Style;			
			else
				return player2Style;
		}
	}
	
	/// <summary>
	/// Tints the overlay through GUI.color, grey-blue while fading in and black while fading out,
	/// with fadeOpacity as alpha; the old colour is put back so later GUI calls are untinted.
	/// </summary>
	void FadeOverlay ()
	{
		//Hacky recolouring for GUI.color
		Color oldGUIColor = GUI.color;

		//Change transparancy as the game runs
		if(!IsFading)
			GUI.color = new Color(0.7f, 0.75f, 0.8f, fadeOpacity);
		else
			GUI.color = new Color(0.0f, 0.0f, 0.0f, fadeOpacity);
		
		//Draw the fading overlay
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay);
		
		//More GUI.color hackery...
		GUI.color = oldGUIColor;
	}
}
