using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of the first commit's scripts, through the example's scene and frames.
public class JobTests {
	StringWriter output = new StringWriter();

	string Run(string scene, params string[] frames) {
		Console.SetOut(output);
		Example.Build(scene);
		return Frames(frames);
	}

	string Frames(params string[] frames) {
		foreach (var frame in frames)
			Example.Frame(frame);
		return output.ToString();
	}

	static string[] Repeat(string frame, int count) { return Enumerable.Repeat(frame, count).ToArray(); }
	static Vector3 Velocity(string name) { return GameObject.Find(name).rigidbody.velocity; }
	/// <summary>
	/// Single throws unless exactly one object sits at exactly this world point. The match uses
	/// exact float equality.
	/// </summary>
	static float ScaleY(float x, float y) { return GameObject.scene.Single(o => o.transform.position.x == x && o.transform.position.y == y).transform.localScale.y; }
	static Color[] Markers(string wave) { return GameObject.Find(wave).transform.Cast<Transform>().Select(t => t.gameObject.renderer.material.color).ToArray(); }

	[Fact]
	public void AnyKeyLoadsTheNextEpisode() {
		Run("episode", "");
		Assert.DoesNotContain("load level", output.ToString());
		// The first frame held no key, so Return goes down in this frame.
		Assert.Contains("load level Episode2", Frames("Return"));
	}

	[Fact]
	public void ExitLoadsTheNextLevel() {
		Assert.Contains("next level: Level2\nload level Level2", Run("episode", "Exit.OnTriggerEnter:Player"));
	}

	[Fact]
	public void HoleReloadsTheCurrentLevel() {
		Run("episode");
		// loadedLevel is static, so the test sets it back to 0 for the tests that follow.
		Application.loadedLevel = 3;
		Assert.Contains("load level 3", Frames("Hole.OnTriggerEnter:Player"));
		Application.loadedLevel = 0;
	}

	[Fact]
	public void SwitchTurnsOnAndOffOnlyForThePlayerWithSpace() {
		// Space goes down in the first, third and sixth frames. Only the third and sixth also
		// carry the Player; the fourth keeps Space held with no new press, and the fifth lets it
		// go.
		var log = Run("heartbeat", "Switch.OnTriggerStay:Floor Space", "Switch.OnTriggerStay:Player", "Space Switch.OnTriggerStay:Player",
			"Switch.OnTriggerStay:Player Space", "", "Switch.OnTriggerStay:Player Space");
		Assert.Equal(new[] { "Turning on frequency 2", "Turning off frequency 2" }, log.Split('\n').Where(l => l.StartsWith("Turning")));
	}

	[Fact]
	public void PlayerJumpsAndRunsWithTheArrows() {
		Assert.Contains("0.8137", Run("heartbeat", "UpArrow", "Player.OnCollisionEnter:Gush"));
		Assert.Equal(new Vector3(0, 300, 0), Velocity("Player"));
		// The start height plus two moves at 300: 1 + 300 × 2 × 0.02 = 13.
		Assert.Equal(1 + 300 * 2 * Example.STEP, GameObject.Find("Player").transform.position.y, 3);
		// A second Run rebuilds the scene, so the player starts again from rest.
		Run("heartbeat", "RightArrow", "RightArrow");
		Assert.Equal(100, Velocity("Player").x);
	}

	[Fact]
	public void PlayerJumpsTwiceUntilItLandsOnAFloorFromAbove() {
		Run("heartbeat", "UpArrow", "", "UpArrow", "", "UpArrow", "Player.OnCollisionEnter:Switch", "UpArrow");
		Assert.Equal(600, Velocity("Player").y);
		// With the player at (0, -5) the contact normal from Floor is (0, -5) / 5 = (0, -1), which
		// is a landing from below. At (0, 5) it becomes (0, 1).
		GameObject.Find("Player").transform.position = new Vector3(0, -5, 0);
		Frames("Player.OnCollisionEnter:Floor", "UpArrow");
		Assert.Equal(600, Velocity("Player").y);
		GameObject.Find("Player").transform.position = new Vector3(0, 5, 0);
		Frames("Player.OnCollisionEnter:Floor", "UpArrow", "", "UpArrow", "", "UpArrow");
		Assert.Equal(1200, Velocity("Player").y);
	}

	[Fact]
	public void PulseSumsThePlayerAndTheHeartAndOpensTheDoors() {
		var log = Run("heartbeat", Repeat("Space", 100));
		Assert.Contains("play LeftAudioSource", log);
		Assert.Contains("play RightAudioSource", log);
		// No object that Build places sits at (-16, -8) or (0, 4).
		Assert.Equal(2, ScaleY(-16, -8), 2);
		Assert.True(ScaleY(0, 4) < 1.5f);
		var line = ((LineRenderer)GameObject.Find("WaveLine").renderer).positions;
		Assert.Equal(72 * 0.5f, line[0].y, 2);
		var overlay = GameObject.Find("WaveOverlay").renderer.material.mainTexture;
		Assert.Equal(0.5f, overlay.pixels[0, 0].r, 2);
		Assert.Contains("....   .   .-..   .-..   ---   ", Frames("Return"));
	}

	[Fact]
	public void DoorsOpenOnlyWhileTheTotalStaysAboveTheThreshold() {
		Run("heartbeat", Repeat("", 100));
		Assert.Equal(2, ScaleY(0, 4));
		Frames(Repeat("Space", 100));
		var opened = ScaleY(0, 4);
		Assert.True(opened < 2);
		Frames(Repeat("", 30));
		Assert.True(ScaleY(0, 4) < opened);
		Frames(Repeat("", 60));
		Assert.Equal(2, ScaleY(0, 4));
	}

	[Fact]
	public void WavesDrawTheirLineAndMarkTheirPeaks() {
		Run("heartbeat", "");
		var wave = GameObject.Find("WaveLine2");
		var line = ((LineRenderer)wave.renderer).positions;
		Assert.Equal(512, line.Length);
		// Expects vertex 100 of the 512 at frequency 2, one frame into the run.
		Assert.Equal(Math.Sin(2 * Math.PI * 2 * (Example.STEP * 0.1 + 100 / 512.0)), line[100].y, 3);
		var peaks = wave.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		Assert.Equal(2, peaks.Length);
		Assert.All(peaks, p => Assert.Equal("Marker", p.tag));
		Assert.All(peaks, p => Assert.Equal(3, p.transform.localScale.y * 10, 3));
		Assert.Equal(new[] { -3.75f, 1.25f }, peaks.Select(p => p.transform.position.x), (a, b) => Math.Abs(a - b) < 0.05f);
		var materials = Material.alive.Count;
		// The count must match after 70 frames, so any material made during these frames has to be
		// destroyed along the way.
		Assert.Contains("play WaveLine2 at pitch 0.5", Frames(Repeat("", 70)));
		Assert.Equal(materials, Material.alive.Count);
	}

	[Fact]
	public void MarkersShowHowCloseTheWavesLineUp() {
		Run("heartbeat", "");
		Assert.Equal(new[] { Color.red }, Markers("WaveLine1"));
		Assert.Equal(new[] { Color.green, Color.green }, Markers("WaveLine2"));
		Frames(Repeat("LeftArrow", 5));
		Assert.Equal(new[] { Color.green, Color.green }, Markers("WaveLine3"));
		Frames(Repeat("LeftArrow", 12));
		Assert.Equal(new[] { Color.blue, Color.blue }, Markers("WaveLine3"));
		Frames(Repeat("LeftArrow", 20));
		Assert.Equal(new[] { Color.yellow, Color.red }, Markers("WaveLine3"));
		Frames(Repeat("LeftArrow", 23));
		Assert.Equal(new[] { Color.red, Color.red }, Markers("WaveLine3"));
		var wave3 = (RenderWave)GameObject.Find("WaveLine3").GetComponent("RenderWave");
		Frames(Repeat("RightArrow", 10));
		Assert.Equal(50 * 0.002f, wave3.phase, 4);
	}

	[Fact]
	public void GushPushesABodyAlongItsForward() {
		Run("heartbeat", "Gush.OnTriggerStay:Player");
		Assert.Equal(new Vector3(0, 100, 0), Velocity("Player"));
	}

	[Fact]
	public void PlatformStartsAtItsFirstWaypointAndCarriesWhatStandsOnIt() {
		Run("heartbeat");
		// The platform's first waypoint is its local offset (1, 0) from x = 10.
		Assert.Equal(new Vector3(11, 0, 0), GameObject.Find("Platform").transform.position);
		Frames("", "Platform.OnCollisionStay:Player");
		Assert.Equal(new Vector3(3, 0, 0), Velocity("Platform"));
		Assert.Equal(new Vector3(3, 0, 0), Velocity("Player"));
	}

	[Fact]
	public void PlatformLoopsBackToItsFirstWaypointAndCarriesOnlyFromAbove() {
		Run("heartbeat");
		var platform = (MovingPlatform)GameObject.Find("Platform").GetComponent("MovingPlatform");
		var points = Enumerable.Range(0, 120).Select(i => { Frames(""); return platform.currentPoint; }).ToArray();
		// currentPoint is sampled after each of 120 frames, and only its changes are kept, so the
		// platform has to reach waypoint 2, wrap to 0 and go on to 1.
		Assert.Equal(new[] { 1, 2, 0, 1 }, points.Where((p, i) => i == 0 || p != points[i - 1]));
		// Below the platform the contact normal is (0, -1), so the player must not be carried.
		GameObject.Find("Player").transform.position = new Vector3(0, -5, 0);
		Frames("Platform.OnCollisionStay:Player");
		Assert.Equal(new Vector3(0, 0, 0), Velocity("Player"));
	}
}
