/*
 * Checks the static helpers in Utility, BugSlayer, GUIGrid and the Settings singleton by driving
 * Host time, the scene graph and Console directly. Each fact sets its own game time or objects, so
 * the asserted values rest only on what that fact sets up.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
	// Job 20, slip 10: the date and game time formats; BugSlayer lines prefixed with the game time.
	[Fact]
	public void DateTimeAndSlay()
	{
		Assert.Equal(DateTime.Today.ToString("dd_MM_yyyy"), Utility.GetDate());
		// 0.9996 s shows as .999, not 1.000, so the millisecond field is cut off rather than
		// rounded.
		Host.Frame(0.9996f);
		Assert.Equal("00:00:00.999", Utility.GetFormattedTime());
		// Console is swapped for a buffer to catch the BugSlayer lines, and restored in finally so
		// later tests don't write into it.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			BugSlayer.Slay("hi");
			BugSlayer.Slay(new Collision { contacts = new ContactPoint[0] });
		}
		finally
		{
			Console.SetOut(console);
		}
		// Carriage returns are dropped so the text matches on any platform's line ending.
		Assert.Equal("00:00:00.999: hi\n00:00:00.999: Colliding with nothing.\n", log.ToString().Replace("\r", ""));
		Host.Frame(3724.0f);
		// Game time is now 3724.9996 s, which is 1 h 2 min 4.9996 s, shown as 01:02:04.999.
		Assert.Equal("01:02:04.999", Utility.GetFormattedTime());
	}

	// Job 20, slip 9: running numbers.
	[Fact]
	public void RunningNumbers()
	{
		int[] n = { 1, 2, 3, 4, 11, 12, 13, 21, 111, 112 };
		Assert.Equal("1st 2nd 3rd 4th 11th 12th 13th 21st 111th 112th", string.Join(" ", Array.ConvertAll(n, Utility.IntToRunningNumber)));
	}

	// Job 20: the sine waves a quarter second in.
	[Fact]
	public void Sines()
	{
		Host.Frame(0.25f);
		Assert.Equal(1, Utility.TimeSine(), 4);
		Assert.Equal(0.5f, Utility.zeroToOneTimeSine(), 4);
		Assert.Equal(1, Utility.zeroToOneTimeSine(0.5f), 4);
		Assert.Equal(1, Utility.SingleSine(0), 4);
		Assert.Equal(0, Utility.SingleSine(0, 0.2f));
	}

	// Job 20: tag searches, camera borders, mesh, particles and GUI rectangles.
	[Fact]
	public void SpaceAndGui()
	{
		// With no camera in the scene both borders come out 0.
		Assert.Equal(0, Utility.GetCameraRightBorder());
		Assert.Equal(0, Utility.GetCameraTopBorder(16));
		// With no tagged object, the search point itself comes back.
		Assert.Equal(Vector3.zero, Utility.GetClosestPositionByTag("Enemy", Vector3.zero));
		foreach (float x in new[] { 5, 2, -3f, 1 })
		{
			GameObject go = new GameObject();
			// The object at x = 1 is tagged Player, so it is skipped although it is nearest.
			go.tag = x == 1 ? "Player" : "Enemy";
			go.transform.position = new Vector3(x, 0, 0);
		}
		Assert.Equal(new Vector3(2, 0, 0), Utility.GetClosestPositionByTag("Enemy", Vector3.zero));
		// Enemies at 2 and -3 are counted: -3 sits exactly at range 3.
		Assert.Equal(2, Utility.GetTransformsWithinRangeByTag("Enemy", Vector3.zero, 3).Length);
		GameObject cam = new GameObject();
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(1, 2, -16);
		// Half-height seen 16 units away through a 60° vertical view; times 16/9 gives the
		// half-width.
		float h = 16 * Mathf.Tan(Mathf.PI / 6);
		Assert.Equal(1 + h * 16 / 9, Utility.GetCameraRightBorder(), 3);
		Assert.Equal(2 + h, Utility.GetCameraTopBorder(16), 3);
		Mesh mesh = Utility.CreateMeshFromVertices(new[] { Vector3.zero, Vector3.up, Vector3.right, Vector3.one }, cam.transform);
		// Vertex (1,1,1) less the camera at (1,2,-16) gives (0,-1,17).
		Assert.Equal(new Vector3(0, -1, 17), mesh.vertices[3]);
		Assert.Equal(new[] { 0, 1, 2, 1, 2, 3 }, mesh.triangles);
		Assert.Equal(Vector3.right, mesh.normals[0]);
		ParticleSystem ps = cam.AddComponent<ParticleSystem>();
		ps.Emit(Vector3.zero, Vector3.zero, 1, 5, Color.white);
		ps.Emit(Vector3.up, Vector3.zero, 2, 5, Color.white);
		Assert.Equal(2, Utility.GetParticleAtIndex(ps, 1).size);
		Assert.Equal(new Rect(560, 320, 200, 100), Utility.CenteredRect(200, 100, 10, 20));
		GUIGrid grid = new GUIGrid(300, 200, 4);
		Assert.Equal(new Rect(690, 360, 100, 50), grid.RectOnRow(2, 3, 2));
		UnityEngine.Screen.width = 1000;
		// (1000 - 300) / 2 = 350.
		Assert.Equal(350, grid.RectOnRow(0).x);
		GUIStyle style = new GUIStyle();
		GUIGrid.ColourLabel(new Rect(), "x", Color.red, style);
		Assert.Equal(new Color(), style.normal.textColor);
	}

	// Job 20: Settings keeps the first instance, which survives a scene load.
	[Fact]
	public void SettingsSingleton()
	{
		Load("Menu");
		Settings first = Settings.Instance;
		Host.Build(() => new GameObject().AddComponent<Settings>());
		Load("Credits");
		// The bool check passes only while the first instance is not destroyed.
		Assert.True(first);
		Assert.Same(first, Settings.Instance);
	}
}
