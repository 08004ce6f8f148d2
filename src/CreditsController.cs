/*
 * Shows the credits screen with a fade. The overlay fades out on arrival, and any player's shoot
 * button plays a menu sound and fades it back in. The Menu scene loads once the overlay is opaque,
 * and Escape quits at any time.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {
	
	public Font font;
	
	private float fadeOpacity = 1.0f;
	private bool isFading = false;
	
	private GUIGrid creditsGrid;
	
	private GUIStyle style;
	
	public Texture2D overlay;
	
	private void Awake() {
		
		style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.font = font;
		style.fontSize = 32;
		style.alignment = TextAnchor.MiddleCenter;
		
	}
	
	private void Update() {
		if (isFading) {
			// At 3 per second the fade takes about a third of a second either way.
			fadeOpacity += Time.deltaTime * 3.0f;
			if (fadeOpacity >= 1.0f) {
				Application.LoadLevel("Menu");
			}
		}
		else {
			if (!Application.isLoadingLevel && fadeOpacity > 0.0f) {
				fadeOpacity -= Time.deltaTime * 3.0f;
			}
			if (Input.GetButtonDown("P1Shoot") || Input.GetButtonDown("P1ShootJoystick") || Input.GetButtonDown("P2Shoot") || Input.GetButtonDown("P2ShootJoystick")) {
				PersistentEffects.Instance.MenuSelect();
				isFading = true;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	
	void OnGUI() {
		// Rebuilt on each GUI call from the current screen size, so the layout follows resolution
		// changes.
		creditsGrid = new GUIGrid(Screen.width, Screen.height, 7);
		
		CreditsText();
		// Drawn last so the overlay covers the text. GUI.color is restored so later GUI calls are
		// not tinted.
		FadeOverlay();
	}
	
	void CreditsText() {
		GUIGrid.ColourLabel(creditsGrid.RectOnRow(2, 3, 0), "Code:\n" + "Kestrel\n" + "Marlowe", Color.white, style);
		GUIGrid.ColourLabel(creditsGrid.RectOnRow(4, 3, 0), "3D:\n" + "Tamsin\n" + "Quillon\n" + "Brindle\n" + "Kestrel", Color.white, style);
		GUIGrid.ColourLabel(creditsGrid.RectOnRow(2, 3, 2), "Audio:\n" + "Orrin\n" + "Kestrel", Color.white, style);
		GUIGrid.ColourLabel(creditsGrid.RectOnRow(4, 3, 2), "2D:\n" + "Tamsin\n" + "Brindle\n" + "Quillon\n" + "Kestrel", Color.white, style);
		GUI.Label(new Rect(0.0f, Screen.height * 0.8f, Screen.width, Screen.height * 0.2f), "Press [Fire1] to return to Main Menu.", style);
	}
	
	void FadeOverlay() {
		Color oldCol = GUI.color;
		GUI.color = new Color(0.7f, 0.75f, 0.8f, fadeOpacity);
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), overlay);
		GUI.color = oldCol;
	}
}
