using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host as the player does, on PlayerPrefs of its own, and keeps the errors the log reports.
public abstract class Game : IDisposable
{
	/// <summary>
	/// A fresh file per test instance, so tests never share PlayerPrefs.
	/// </summary>
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "deathpipe-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> errors = new List<string>();
	protected readonly List<string> log = new List<string>();

	protected Game()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Application.logMessageReceived += Record;
	}

	void Record(string text, string stack, LogType type)
	{
		log.Add(text);
		// Only exceptions count as errors; LogType.Error lines land in log alone.
		if (type == LogType.Exception) errors.Add(text);
	}

	// Starts the host (again: what the last start saved on its way out is read back) and runs a second.
	bool launched;
	protected void Launch(bool gui = false)
	{
		if (launched) PlayerPrefs.Save();
		launched = true;
		// Reseeding on every start makes each run draw the same random numbers.
		UnityEngine.Random.InitState(1);
		Host.Start(gui);
		Run("frames 60");
	}

	// What the Play button calls.
	protected void Play() =>
		Run("call Menu HideScreen @Menu/Main", "call Menu HideScreen @Menu/BackGradient", "call Menu SetMenuState 1", "call GameController StartGame");

	protected static Transform Pivot => Globals.cameraControl.transform;

	// Tilts the device toward an angle around the pipe, frame after frame, until the condition holds; false if it never did.
	protected bool Steer(System.Func<float> angle, System.Func<bool> until, int frames = 600)
	{
		for (int i = 0; i < frames && !until(); i++)
		{
			float diff = Turned(Pivot.localEulerAngles.z, angle());
			// Tilt is -diff/3 over max(speed, 1), clamped: 3° off at speed 10 gives -0.1, and full
			// tilt comes from 3×speed degrees.
			Run("tilt " + Mathf.Clamp(-diff / 15 * 5 / Mathf.Max(Globals.track.speed, 1), -1, 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		Run("tilt 0");
		return until();
	}

	// The angle around the pipe that the camera must be at to fly through a point of the scene.
	protected static float AngleOf(Transform target, Transform point)
	{
		Vector3 local = point.InverseTransformPoint(target.position);
		// This is 0 when the target lies straight below the point (local -y) and grows toward +x,
		// wrapped into 0..360.
		return Mathf.Repeat((float)System.Math.Atan2(local.x, -local.y) * Mathf.Rad2Deg, 360);
	}

	/// <summary>
	/// Signed shortest turn in [-180, 180): from 350 to 10 gives 20.
	/// </summary>
	protected static float Turned(float from, float to) => Mathf.Repeat(to - from + 180, 360) - 180;

	// Runs frames until the condition holds; false if it never did.
	protected bool Until(System.Func<bool> condition, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (condition()) return true;
			Run("frames 1");
		}
		// Checked once more after the last frame, so frames 0 still tests once.
		return condition();
	}

	// Clicks the OnGUI button that `gui` says is drawn with the texture, where it says to touch it.
	protected void Click(string texture)
	{
		string drawn = Run("gui");
		string line = drawn.Split('\n').FirstOrDefault(l => l.StartsWith("texture " + texture + " "));
		Assert.True(line != null, texture + " is not drawn:\n" + drawn);
		string[] words = line.Split(' ');
		string at = words[words.Length - 2] + " " + words[words.Length - 1];
		Run("mouse down " + at, "mouse up " + at, "frames 30");
	}

	// Whether OnGUI drew a label with the text in the last frame.
	protected bool Drawn(string text) => Run("gui").Split('\n').Any(l => l.StartsWith("label \"") && l.Contains(text));

	protected string Run(params string[] commands)
	{
		string shown = "";
		foreach (string c in commands) shown += Host.Run(c);
		return shown;
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= Record;
		File.Delete(prefs);
	}
}
