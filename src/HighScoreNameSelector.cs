using UnityEngine;

/// <summary>
/// Lets one player choose a name character by character from a fixed alphabet, using buttons or a
/// joystick.
/// </summary>
public class HighScoreNameSelector : MonoBehaviour
{
	private class CharacterIndicator
	{
		private int[] characterIndicators;
		
		public CharacterIndicator (int indicatorAmount)
		{
			characterIndicators = new int[indicatorAmount];
		}
		
		public int this[int index]
		{
			get	{ return characterIndicators[index]; }
			
			set
			{
				//Wrap at the end, for Highscore Update.
				if(value >= characters.Length)
					value = 0;
				
				//Wrap at the end of index, for Update, until someone finds an easier way to modulo this effect
				else if(value < 0)
					value = characters.Length - 1;
				
				//And set it down!
				characterIndicators[index] = value;
			}
		}
	}
	
	/// <summary>
	/// Characters can only come from this set; a loaded name character outside it keeps index 0.
	/// </summary>
	private static string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890.-";
	
	public PlayerNumber player = PlayerNumber.Player1;
	
	public string playerDefaultName = "PL1";
	public string PlayerName { get; private set; }
	
	public string horizontalInput = "P1Horizontal";
	public string verticalInput = "P1Vertical";
	
	public string horizontalJoystickInput = "P1HorizontalJoystick";
	public string verticalJoystickInput = "P1VerticalJoystick";
	
	private int selectingAt = 0;
	public int SelectingAt
	{
		get	{ return selectingAt; }
		set
		{
			selectingAt = value;
		
			//Wrap at the end, for High Score Update
			if(selectingAt >= PlayerName.Length)
				selectingAt = 0;
			
			//Wrap at the end of index, for High Score Update
			if(selectingAt < 0)
				selectingAt = PlayerName.Length - 1;
		}
	}
	
	private CharacterIndicator characterIndicator;
	
	void Awake ()
	{
		//Cache previous names of the player
		if(player == PlayerNumber.Player1)
		{
			// A name entered earlier this session is reused unless it is still the "None" default.
			if(HighScoreManager.Instance.PreviousPlayer1Name != HighScoreManager.Instance.PreviousPlayerDefaultName)
				PlayerName = HighScoreManager.Instance.PreviousPlayer1Name;
			else
				PlayerName = playerDefaultName;
		}
		else
		{
			if(HighScoreManager.Instance.PreviousPlayer2Name != HighScoreManager.Instance.PreviousPlayerDefaultName)
				PlayerName = HighScoreManager.Instance.PreviousPlayer2Name;
			else
				PlayerName = playerDefaultName;
		}
		
		// One indicator per name character, so the indexer and the name must keep the same length.
		characterIndicator = new CharacterIndicator(PlayerName.Length);
	}

	void Start ()
	{
		if(HighScoreManager.Instance.AddingNewEntry)
			DetermineCurrentCharacterIndicators();
	}
	
	void DetermineCurrentCharacterIndicators ()
	{
		for (int i = 0; i < PlayerName.Length; i++)
		{
			for (int j = 0; j < characters.Length; j++)
			{
				if(PlayerName.Substring(i, 1) == characters.Substring(j, 1))
				{
					characterIndicator[i] = j;
					break; //switch to character on position i until further notice
				}
			}
		}
	}
	
	void Update ()
	{
		if(!HighScoreGUI.Instance.IsFading && HighScoreManager.Instance.AddingNewEntry)
		{
			if((!HighScoreGUI.Instance.Player1Done && player == PlayerNumber.Player1) ||
				!HighScoreGUI.Instance.Player2Done && player == PlayerNumber.Player2)
			{
				SwitchSelection();
				BrowseCharacter();
			}
		}
	}
	
	void SwitchSelection ()
	{
		//Use buttons
		if(Input.GetButtonDown(horizontalInput))
			GetAxisInputForSelectionPosition(horizontalInput);
		
		//Use axis for significant enough input, and not too fast
		if(Mathf.Abs(Input.GetAxis(horizontalJoystickInput)) > 0.8f && !haltSelection)
		{
			haltSelection = true;
			GetAxisInputForSelectionPosition(horizontalJoystickInput);
		}
		
		//release joystick haltSelection bool
		if(Mathf.Abs(Input.GetAxis(horizontalJoystickInput)) < 0.1f)
			haltSelection = false;
	}
	
	void GetAxisInputForSelectionPosition (string axisName)
	{
		if(Input.GetAxis(axisName) > 0)
			SelectingAt++;
		else if(Input.GetAxis(axisName) < 0)
			SelectingAt--;
	}
	
	void BrowseCharacter ()
	{
		//Use buttons
		if(Input.GetButtonDown(verticalInput))
			GetAxisForCharacterBrowsing(verticalInput);
		
		//Use axis for significant enough input, and not too fast
		if(Mathf.Abs(Input.GetAxis(verticalJoystickInput)) > 0.4f && !haltCharacterBrowsing)
		{
			haltCharacterBrowsing = true;
			GetAxisForCharacterBrowsing(verticalJoystickInput);
		}
		
		//release joystick halt bool
		if(Mathf.Abs(Input.GetAxis(verticalJoystickInput)) < 0.1f)
			haltCharacterBrowsing = false;
	}
	
	private bool haltCharacterBrowsing = false;
	private bool haltSelection = false;
	
	void GetAxisForCharacterBrowsing (string axisName)
	{
		if(Input.GetAxis(axisName) > 0)
			characterIndicator[SelectingAt]++;
		else if(Input.GetAxis(axisName) < 0)
			characterIndicator[SelectingAt]--;
		
		CharacterChanged();
	}
	
	void CharacterChanged ()
	{
		UpdatePlayerName();

		//Update GUI
		HighScoreGUI.Instance.NewEntryTexts = HighScoreManager.Instance.GetRawNewEntryTexts();
	}
	
	void UpdatePlayerName ()
	{
		//Update player name
		//Remove the character at the String.SelectingAt position to be replaced
		PlayerName = PlayerName.Remove(SelectingAt, 1);
		//Then insert the character at that same position
		PlayerName = PlayerName.Insert(SelectingAt, characters.Substring(characterIndicator[SelectingAt], 1));
	}
}
