using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PresentationTests : GameTest
{
	static SFX[] Pool { get { return AudioHandler.Instance.GetComponentsInChildren<SFX>(true); } }
	static SFX Player(string clip) { return Pool.Single(s => s.audio.played.Any(p => p.clip.name == clip)); }

	// Job 12: a shot is heard from a pooled player at the ship; the music intro, then its loop.
	[Fact]
	public void ShotAndMusicAreHeard()
	{
		Load("Game");
		Run(2, "P1Shoot");
		SFX shot = Player("EnergyShot");
		Assert.Equal(32, Pool.Length);
		Assert.Equal(PlayerController.Player1.transform.position.y, shot.transform.position.y, 3);
		Assert.Equal(0, AudioHandler.Instance.introPlayer.played.Single().time, 1);
		Assert.Equal(4, AudioHandler.Instance.audio.played.Single().time, 1);
	}

	// Job 12: same-clip requests in a frame merge (mean position, summed volume stacking one-shots); players free themselves at the clip's end.
	[Fact]
	public void RequestsMergeAndPlayersFree()
	{
		Load("Game");
		foreach (float x in new[] { 0f, 3, 6 })
			AudioHandler.Explosion(new Vector3(x, 3, 0));
		AudioHandler.Powerup(Vector3.one);
		Run(1);
		SFX boom = Player("Explosion"), up = Player("PowerUp");
		Assert.Equal(new Vector3(3, 3, 0), boom.transform.position);
		Assert.Equal(new[] { 1, 1, 0.25f }, boom.audio.played.Select(p => p.volume));
		Assert.Equal(0.75f, up.audio.volume);
		Run(40);
		Assert.False(up.gameObject.activeSelf);
		Assert.True(boom.gameObject.activeSelf);
		Run(30);
		Assert.False(boom.gameObject.activeSelf);
	}

	// Job 12, slip 3: after the uncompressed bomb the same pooled player plays again and frees itself.
	[Fact]
	public void PlayerPlaysAgainAfterBomb()
	{
		Load("Game");
		AudioHandler.Bomb(Vector3.zero);
		Run(100);
		SFX bomb = Player("Bomb");
		AudioHandler.Explosion(Vector3.zero);
		Run(1);
		Assert.Equal("Explosion", bomb.audio.played.Last().clip.name);
		Run(70);
		Assert.False(bomb.gameObject.activeSelf);
	}

	// Job 12: the music runs only while the option is on.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MusicFollowsOption(bool on)
	{
		Load("Game");
		OptionsManager.Instance.CurrentSettings.music = on;
		Run(1);
		Assert.Equal(on, AudioHandler.Instance.introPlayer.isPlaying);
		Assert.Equal(on ? 1 : 0, AudioHandler.Instance.audio.played.Count);
	}

	// Job 12: volumes follow the (ducked) master as they play; no hit, collide or other sound after game over.
	[Fact]
	public void VolumesFollowMasterAndGameOverSilences()
	{
		Load("Game");
		Run(1);
		CameraShaker.ScreenShake(Vector3.zero, 1, 0.5f);
		AudioHandler.Powerup(Vector3.zero);
		Run(1);
		SFX up = Player("PowerUp");
		AudioSource master = MasterSFX.Instance.audio;
		Assert.Equal(0.375f, up.audio.volume, 3);
		Run(15);
		Assert.Equal(AudioHandler.Instance.sfxVolume, master.volume);
		AudioHandler.Hit(Vector3.zero);
		GameController.controller.EndGame();
		AudioHandler.Collide();
		AudioHandler.Hit(Vector3.zero);
		AudioHandler.Powerup(Vector3.zero);
		Run(2);
		Assert.Equal("Hit", master.played.Single().clip.name);
		Assert.Single(Pool, s => s.audio.played.Count > 0);
	}

	// Job 13: a bomb shakes the camera and ducks the sound effects, then both settle.
	[Fact]
	public void BombShakesCamera()
	{
		Load("Game");
		GameController.controller.bombs = 1;
		Run(2, "P1Bomb");
		Assert.NotEqual(new Vector3(0, 0, -16), Camera.main.transform.position);
		Assert.True(AudioHandler.Instance.sfxVolume < 1);
		Run(40);
		Assert.Equal(new Vector3(0, 0, -16), Camera.main.transform.position);
		Assert.Equal(1, AudioHandler.Instance.sfxVolume);
	}

	// Job 13: none with the option off; shakes add along the curve, duck the sound and end.
	[Fact]
	public void ShakesAddAlongCurveAndEnd()
	{
		Load("Game");
		Transform cam = Camera.main.transform;
		OptionsManager.Instance.CurrentSettings.screenShake = false;
		CameraShaker.ScreenShake(Vector3.zero, 1, 1);
		Run(1);
		Assert.Equal(-16, cam.position.z);
		OptionsManager.Instance.CurrentSettings.screenShake = true;
		CameraShaker.ScreenShake(Vector3.zero, 0.5f, 0.25f);
		CameraShaker.ScreenShake(Vector3.zero, 0.5f, 0.25f);
		Run(1);
		Assert.Equal(-16.5f, cam.position.z, 3);
		Assert.Equal(0.5f, AudioHandler.Instance.sfxVolume, 3);
		Run(15);
		Assert.Equal(-16.25f, cam.position.z, 3);
		Run(20);
		Assert.Equal(-16, cam.position.z);
		Assert.Equal(1, AudioHandler.Instance.sfxVolume);
	}

	// Job 14, slip 8: each F2 press writes the next free number under Application.dataPath, 10 without a leading 0.
	[Fact]
	public void F2SavesNumberedScreenshots()
	{
		string stem = Application.dataPath + "/screenshot_" + Utility.GetDate() + "_";
		Directory.CreateDirectory(Application.dataPath);
		List<string> made = new List<string>();
		for (int i = 1; i < 9; i++)
			if (!File.Exists(stem + "0" + i + ".png"))
			{
				File.WriteAllText(stem + "0" + i + ".png", "");
				made.Add(stem + "0" + i + ".png");
			}
		string[] before = Directory.GetFiles(Application.dataPath);
		try
		{
			Load("Game");
			Run(1, "F2");
			Run(1);
			Run(1, "F2");
			string[] shots = Directory.GetFiles(Application.dataPath).Except(before).OrderBy(f => f).ToArray();
			made.AddRange(shots);
			Assert.Equal(new[] { stem + "09.png", stem + "10.png" }, shots);
		}
		finally
		{
			made.ForEach(File.Delete);
		}
	}

	// Job 15: background layers scroll by depth and come back past the right edge once out of view.
	[Fact]
	public void BackgroundScrollsAndWraps()
	{
		Load("Game");
		Transform[] layers = { GameObject.Find("Background0").transform, GameObject.Find("Background1").transform, GameObject.Find("Background2").transform };
		Run(60);
		Assert.Equal(new[] { -13.4f, -1.2f, 11 }, layers.Select(l => Mathf.Round(l.position.x * 100) / 100));
		layers[0].position = new Vector3(-28.5f, 0, 12);
		Run(20);
		Vector3 p = layers[0].position;
		Assert.InRange(p.z, 12, 20);
		Assert.True(p.x > Utility.GetCameraRightBorder(16 + p.z));
	}

	// Job 15: facing away from the camera, tilting about the start pose, a new spin each enable, the line fading in.
	[Fact]
	public void SceneryPartsMove()
	{
		Transform face = null, tilt = null, spin = null;
		LineRenderer line = null;
		Host.Build(() =>
		{
			GameObject cam = new GameObject("Cam");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -16);
			cam.AddComponent<Camera>();
			face = new GameObject("Face").transform;
			face.position = new Vector3(4, 3, 0);
			face.gameObject.AddComponent<FaceCamera>();
			tilt = new GameObject("Tilt").transform;
			tilt.gameObject.AddComponent<Tilter>().tiltAmount = new Vector3(0, 0, 20);
			spin = new GameObject("Spin").transform;
			spin.gameObject.AddComponent<SpawnRotator>();
			line = new GameObject("Line").AddComponent<LineRenderer>();
			line.gameObject.AddComponent<LineFadeIn>().lineColour = Color.white;
		});
		Quaternion spun = spin.rotation;
		spin.gameObject.SetActive(false);
		spin.gameObject.SetActive(true);
		Assert.True(Quaternion.Angle(spun, spin.rotation) > 1);
		Run(15);
		Assert.Equal(0, (new Vector3(4, 3, 16).normalized - face.forward).magnitude, 4);
		Assert.Equal(20, Quaternion.Angle(Quaternion.identity, tilt.rotation), 1);
		Assert.Equal(0.25f, line.startColor.r, 3);
		Run(15);
		Assert.Equal(0, Quaternion.Angle(Quaternion.identity, tilt.rotation), 1);
		Run(40);
		Assert.Equal(Color.white, line.startColor);
		Assert.Equal(Color.black, line.endColor);
		line.gameObject.SetActive(false);
		line.gameObject.SetActive(true);
		Assert.Equal(Color.black, line.startColor);
	}

	// Job 18: the credits grid and prompt; fire plays the menu select sound and loads Menu; Escape quits.
	[Fact]
	public void CreditsReturnToMenuOrQuit()
	{
		Load("Credits");
		Run(1);
		Assert.StartsWith("Code: / Kestrel / Marlowe | 3D: / Tamsin", Screen);
		Assert.EndsWith("Audio: / Orrin / Kestrel | 2D: / Tamsin / Brindle / Quillon / Kestrel | Press [Fire1] to return to Main Menu. | overlay", Screen);
		Run(1, "P2Shoot");
		Assert.Equal("MenuSelect", PersistentEffects.Instance.audio.played.Single().clip.name);
		Run(20);
		Assert.Equal("Menu", Application.loadedLevelName);
		Load("Credits");
		Run(1, "Escape");
		Assert.True(Host.Quitting);
	}
}
