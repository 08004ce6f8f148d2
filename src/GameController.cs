/*
 * Runs a round: it holds lives, bombs, score and a difficulty value that rises with time. It ends
 * the game once no lives remain and both players are inactive. Through OnGUI it draws the in-game
 * stats or the game-over text under a full-screen fade overlay. EndGame asks the high-score
 * manager which game-over screen to show, and that same mode later picks the scene loaded when the
 * fade-out finishes. The static controller field is set by the first instance and read by
 * GetEnemySpawnCooldown and other components.
 */
using UnityEngine;
using System.IO;

public class GameController : MonoBehaviour 
{
	public static GameController controller;
    public int startLives = 5;
    [HideInInspector]
    public int lives, bombs;
    private int score;
    public Font font; 
    public Font uiFont; 
    private GUIStyle style;
    private string displayText;
    public float difficulty = 1.0f;

    public Texture2D fadeOverlay, bombIcon, lifeIcon;
    /// <summary>
    /// Starts above 1 so the overlay covers the screen at load; falling by 3 per second, it takes
    /// 0.4 seconds to reach 0.
    /// </summary>
    private float fadeOpacity = 1.2f;
    private UIDisplayTextMode displayTextMode;

    private bool isFading;

    public bool GameOver { get; private set; }
    
	private void Awake () 
	{
	    GameOver = false;
        // Ensure singleton pattern
        if (controller == null)
        {
            controller = this;
        }

        // Ensure a highscore object is instantiated
        if (!GameObject.Find("HighScores(Clone)"))
        {
            // Instantiate names its copy after the loaded object plus "(Clone)", so the lookup
            // above stops a second copy being made while one exists.
            Instantiate(Resources.Load("HighScores"));
        }

        // Set lives and initial variables
        lives = startLives;
        style = new GUIStyle();
        style.normal.textColor = Color.white;
        style.font = font;
    }

    private void Update()
    {
        // Handle fading
        if (isFading)
        {
            // While fading out, opacity climbs by 3 per second and the volume falls with it,
            // reaching silence when opacity reaches 1, the point where the next scene is loaded.
            fadeOpacity += Time.deltaTime * 3;
            AudioHandler.Instance.SetVolume((1.0f - fadeOpacity) * AudioHandler.Instance.volumeMultiplier);
            if (fadeOpacity >= 1)
            {
                // Change scene here
                if (displayTextMode == UIDisplayTextMode.GameOverHighScore)
                {
                    Application.LoadLevel("HighScores");
                }
                else if (displayTextMode == UIDisplayTextMode.GameOverNoScore)
                {
                    Application.LoadLevel("Menu");
                }
            }

        }
        else
        {
            if (!Application.isLoadingLevel && fadeOpacity > 0)
            {
                fadeOpacity -= Time.deltaTime * 3;       
            }

            //Handle game end
            if (lives <= 0 && !GameOver && !PlayerController.Player1.activeSelf && !PlayerController.Player2.activeSelf)
            {
                // The game ends only when lives are gone and neither player object is still
                // active; the GameOver check stops EndGame from running twice.
                EndGame();
            }
            UpdateDifficulty();
        }

        // Handle UI
        if (GameOver)
        {
            if (Input.GetButtonDown("P1Shoot") || Input.GetButtonDown("P1ShootJoystick"))
            {
                // After game over, a P1 shoot press only starts the fade; the scene change happens
                // in the fading branch above.
                isFading = true;
            }
        }

        // Handle functionality
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
		Cheat();
    }

    public void EndGame()
    {
        CameraShaker.ScreenShake(Vector3.zero, 0.5f, 1.0f);
        AudioHandler.Explosion(Vector3.zero, false);
        Camera.main.GetComponent<GrayscaleEffect>().enabled = true;

        AudioHandler.Instance.volumeMultiplier = 0.5f;
        GameOver = true;
        // The chosen mode decides both the text OnGUI shows and whether the fade ends in the
        // HighScores or the Menu scene.
        if (HighScoreManager.Instance.IsNewHighScore(score))
        {
            HighScoreManager.Instance.SaveNewHighScore(score);
            displayTextMode = UIDisplayTextMode.GameOverHighScore;
        }
        else
        {
            displayTextMode = UIDisplayTextMode.GameOverNoScore;
        }
    }

    private void OnGUI()
    {
        // Display text
        switch (displayTextMode)
        {
            case UIDisplayTextMode.GameOverHighScore:
                style.fontSize = 64;
                style.alignment = TextAnchor.LowerCenter;
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 2f), "NEW HIGHSCORE!", style);
                
                style.fontSize = 32;
                style.alignment = TextAnchor.UpperCenter;
                GUI.Label(new Rect(0, Screen.height / 2f, Screen.width, Screen.height / 2f),
                          "Final Score: " + score + "\nPress [Enter] to continue!",
                          style);
                FadeOverlay();
                break;
            case UIDisplayTextMode.GameOverNoScore:
                style.fontSize = 64;
                style.alignment = TextAnchor.LowerCenter;
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 2f), "GAME OVER", style);
                
                style.fontSize = 32;
                style.alignment = TextAnchor.UpperCenter;
                GUI.Label(new Rect(0, Screen.height / 2f, Screen.width, Screen.height / 2f),
                          "Final Score: " + score + "\nPress [Enter] to return to menu!",
                          style);
                FadeOverlay();
                break;
            case UIDisplayTextMode.PlayerStats:
                style.fontSize = 32;
                style.alignment = TextAnchor.UpperLeft;
                DrawPlayerStats();
                FadeOverlay();
                break;
        }
    }

    public int GetScore()
    {
        return score;
    }

    private void DrawPlayerStats()
    {
        // This is the height of one text line at the current font size; the score, lives and bombs
        // rows are stacked around a pivot at 10% of the screen width and height.
        float height = style.CalcHeight(new GUIContent(" "), Screen.width);
        float percentRect = 0.2f;
        style.font = uiFont;
        style.alignment = TextAnchor.MiddleLeft;

        //Rotate all GUI content slightly counterclockwise
        GUIUtility.RotateAroundPivot(-15, new Vector2(Screen.width * (percentRect / 2), Screen.height * (percentRect / 2)));
        
        // Draw score column
        GUI.Label(new Rect(0, Screen.height * (percentRect / 2) - (height * 1.5f), Screen.width * percentRect, height), "  " + "Score: " + score, style);

        // Draw lives
        float initRight = style.CalcSize(new GUIContent(" Lives: ")).x;
        GUI.Label(new Rect(0, Screen.height * (percentRect / 2) - (height / 2), Screen.width * percentRect, height), " Lives: ", style);
        DrawResourceIcon(new Vector2(initRight, Screen.height * (percentRect / 2)), lives, lifeIcon);

        // Draw bombs
        GUI.Label(new Rect(0, Screen.height * (percentRect / 2) + (height * 0.5f), Screen.width * percentRect, height), "Bombs: ", style);
        DrawResourceIcon(new Vector2(style.CalcSize(new GUIContent("Bombs: ")).x, Screen.height * (percentRect / 2) + height), bombs, bombIcon);
        
        // Reset rotation
        GUIUtility.RotateAroundPivot(15, new Vector2(Screen.width * (percentRect / 2), Screen.height * (percentRect / 2)));

        style.font = font;
    }

    private void DrawResourceIcon(Vector2 position, int amount, Texture2D icon)
    {
        // The first icon sits a quarter icon width right of position and is centred vertically on
        // it, and each next icon is a full width further. A 32-pixel icon with amount 3 lands at
        // offsets 8, 40 and 72, and a zero or negative amount draws nothing.
        Rect iconLocation = new Rect(position.x + icon.width / 4f, position.y - icon.height / 2f, icon.width, icon.height);

        for (int i = 0; i < amount; i++)
        {
            GUI.DrawTexture(iconLocation, icon);
            iconLocation.x += icon.width;
        }
    }

    private void UpdateDifficulty()
    {
        // At 0.025 per second, difficulty rises by 1 every 40 seconds; it does not advance while
        // fading.
        difficulty += Time.deltaTime * 0.025f;
    }
    public static float GetEnemySpawnCooldown()
    {
        // Return spawncooldown fraction based on what the player difficulty is
        float diff = controller.difficulty;
        if (diff == 0)
        {
            return diff;
        }
        // The fraction falls toward 1 as difficulty rises: difficulty 1 gives 2 and difficulty 4
        // gives 1.25, so spawn cooldowns shrink toward their base value. A difficulty of exactly 0
        // returns 0 above instead of dividing.
        diff = (diff + 1) / diff;
        return diff;
    }

    public void AddScore(int amount)
    {
        score += amount;
    }

    private void FadeOverlay()
    {
        Color lastColour = GUI.color;
        // The overlay is tinted bluish grey, with fadeOpacity as its alpha; the previous GUI
        // colour is restored so later drawing is not tinted.
        GUI.color = new Color(0.7f, 0.75f, 0.8f, fadeOpacity);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOverlay);
        GUI.color = lastColour;
    }

    private void LateUpdate()
    {
        // Debug screenshot function
        if (Input.GetKeyDown(KeyCode.F2))
        {
            int index = 1;
            // The first nine names get a leading zero (_01 to _09); once index reaches 10 the
            // padding is dropped, giving _10, _11 and so on.
            string givenIndex = "0";
            // The free name is looked for under Application.dataPath, where the capture is written.
            while (File.Exists(Application.dataPath + "/screenshot_" + Utility.GetDate() + "_" + givenIndex + index + ".png"))
            {
                index++;
                if (index == 10)
                {
                    givenIndex = "";
                }
            }

            BugSlayer.Slay("Saving screenshot 'screenshot_" + Utility.GetDate() + "_" + givenIndex + index + ".png'.");
            Application.CaptureScreenshot(Application.dataPath + "/screenshot_" + Utility.GetDate() + "_" + givenIndex + index + ".png");
        }
    }

    private void Cheat()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            foreach (Transform player in PlayerController.Players)
            {
                // Each entry in PlayerController.Players needs a ShieldHandler, since the result
                // is used without a check.
                player.GetComponent<ShieldHandler>().ToggleInvulnerability();
            }
        }
        
        if (Input.GetKeyDown(KeyCode.K))
        {
            // K spawns a powerup at the camera's right border at height 0.
            PowerupHandler.handler.SpawnPowerup(new Vector3(Utility.GetCameraRightBorder(), 0, 0));
        }
    }
}
