// Plays the engine's part for the title screen: builds the scene from the game's classes, runs
// frames through the stand-in host and reads commands from standard input, one a line: a key name
// to press for one frame, "hold KEY", "release KEY", "wait SECONDS" or "quit".
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each frame advances the host by this many seconds, so one simulated second takes 50 frames.
	/// </summary>
	const float step = 0.02f;
	/// <summary>
	/// Frame prints a line only when the joined list of this frame's draws differs from this text.
	/// </summary>
	static string lastDrawn = "";
	/// <summary>
	/// Number of Host.Loads entries already printed, so each level load is reported once.
	/// </summary>
	static int loadsSeen;
	/// <summary>
	/// Keeps the quit notice to a single printed line.
	/// </summary>
	static bool quitShown;
	/// <summary>
	/// Held so Frame can tell selected entries by comparing style references.
	/// </summary>
	static MainMenuIGF menu;

	public static void Main()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<MinimalistVignetting>();

		GameObject boat = new GameObject("Boat");
		boat.tag = "Player";
		boat.AddComponent<PlayerController>();
		boat.AddComponent<SailBody>();
		boat.AddComponent<PlayerLoader>();
		boat.AddComponent<ControllerSwitcher>();

		GameObject ground = new GameObject("Ground");
		ground.transform.localScale = new Vector3(100f, 1f, 100f);
		ground.AddComponent<MeshRenderer>();
		MenuGroundScroller scroller = ground.AddComponent<MenuGroundScroller>();
		// The scroller and the pivot below both follow the boat's transform.
		scroller.playerTransform = boat.transform;

		MainMenuBoatRotator rotator = new GameObject("Boat Pivot").AddComponent<MainMenuBoatRotator>();
		rotator.playerTransform = boat.transform;
		rotator.menuGroundScroller = scroller;

		GameObject tail = new GameObject("Wind Trail");
		MenuTailController tailController = tail.AddComponent<MenuTailController>();
		tailController.tailEmitter = tail.AddComponent<ParticleEmitter>();
		tailController.groundScroller = scroller;

		// Each style is a separate instance, so Frame's reference checks can tell the selected
		// styles from the others.
		menu = new GameObject("Menu").AddComponent<MainMenuIGF>();
		menu.titleStyle = new GUIStyle();
		menu.promptStyle = new GUIStyle();
		menu.subMenuStyle = new GUIStyle();
		menu.subMenuSelectedStyle = new GUIStyle();
		menu.creditsStyle = new GUIStyle();
		menu.settingsStyle = new GUIStyle();
		menu.selectedSettingsStyle = new GUIStyle();
		menu.splashTexture = new Texture2D(800, 450);
		menu.musicSource = new GameObject("Music").AddComponent<AudioSource>();

		string line;
		// Input ends at end of stream, at "quit", or once the game itself asks to quit.
		while ((line = Console.ReadLine()) != null && !Host.QuitRequested)
		{
			// At most two words, so everything after the first word is kept as one argument.
			string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			if (words[0] == "wait")
			{
				float seconds = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
				// Runs seconds divided by step frames, e.g. "wait 0.5" gives 25; the 1e-4 margin
				// keeps rounding in t from adding one more.
				for (float t = 0f; t < seconds - 1e-4f && !Host.QuitRequested; t += step) Frame();
			}
			else if (words[0] == "hold") Host.Press(ParseKey(words[1]));
			else if (words[0] == "release") Host.Release(ParseKey(words[1]));
			else
			{
				// A bare key name is held for one frame, then released with a second frame so the
				// release is seen.
				KeyCode key = ParseKey(words[0]);
				Host.Press(key);
				Frame();
				Host.Release(key);
				Frame();
			}
		}
	}

	static KeyCode ParseKey(string name)
	{
		// Matching ignores case, so "space" and "Space" name the same key.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static void Frame()
	{
		Host.Frame(step);
		List<string> drawn = new List<string>();
		// Textures print as their size, and text drawn in a selected style gets a "> " prefix.
		foreach (GUIDraw d in Host.Drawn)
			drawn.Add(d.kind == "DrawTexture" ? "[" + d.texture.width + "x" + d.texture.height + " texture]"
				: (d.style == menu.subMenuSelectedStyle || d.style == menu.selectedSettingsStyle ? "> " : "") + d.text);
		string text = string.Join(" | ", drawn);
		if (text != lastDrawn)
		{
			Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,6:0.00}s  {1}", Time.time, text.Length > 0 ? text : "(nothing drawn)"));
			lastDrawn = text;
		}
		for (; loadsSeen < Host.Loads.Count; loadsSeen++)
			Console.WriteLine("        load level: " + Host.Loads[loadsSeen]);
		if (Host.QuitRequested && !quitShown)
		{
			Console.WriteLine("        quit");
			quitShown = true;
		}
	}
}
