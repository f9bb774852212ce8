/*
 * Drives the pause menu and InputManager with simulated keys, pad buttons and axes, then checks
 * time scale, blur, cursor state, the highlighted menu text, level loads and the boat's sail.
 * Pause builds a camera that carries the menu, and SelectedText reads back the highlighted entry
 * through its shared style, so the menu tests read that text after each press. Some tests set
 * InputManager.UseKeyboardInput to compare the keyboard mapping with the pad mapping.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseAndInputTests : EngineTest
{
	/// <summary>
	/// Adds the enum's numeric value to JoystickButton0, so this is the pad key code for
	/// Button.START; the other tests build pad codes the same way.
	/// </summary>
	static readonly KeyCode StartPad = KeyCode.JoystickButton0 + (int)Button.START;

	static PauseMenu Pause(int level)
	{
		Application.LoadLevel(level);
		// Clears the recorded loads so that later assertions on Host.Loads see only loads the menu
		// causes, not the one made here.
		Host.Loads.Clear();
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<BlurEffect>();
		PauseMenu p = cam.AddComponent<PauseMenu>();
		// Both styles point to one GUIStyle instance, so SelectedText can find the highlighted
		// entry by reference, whether it is in the top menu or in the settings list.
		p.selectedStyle = p.selectedSettingStyle = new GUIStyle();
		Host.Frame(0.02f);
		return p;
	}

	static string SelectedText(PauseMenu p)
	{
		// LINQ First throws if nothing was drawn with the selected style, so a test fails here
		// when no entry is highlighted.
		return Host.Drawn.First(d => d.style == p.selectedStyle).text;
	}

	/// <summary>
	/// Keeps the key down for the given number of 0.02-second frames and releases it after the last
	/// one, so held-key effects build up once per frame.
	/// </summary>
	static void Hold(KeyCode key, int frames)
	{
		Host.Press(key);
		for (int i = 0; i < frames; i++) Host.Frame(0.02f);
		Host.Release(key);
	}

	[Fact]
	public void J07_PauseMenu_StartPausesWithBlurThenMainMenuLoads0()
	{
		PauseMenu p = Pause(1);
		Tap(StartPad);
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(p.GetComponent<BlurEffect>().enabled);
		// Down twice from Resume and then Return picks the third entry, which should load level 0
		// and undo both the pause and the blur.
		Assert.Equal("Resume", SelectedText(p));
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Equal(0, Host.Loads.Single());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(p.GetComponent<BlurEffect>().enabled);
	}

	[Fact]
	public void PauseMenu_DoesNotPauseInLevel0AndStartTogglesElsewhere()
	{
		PauseMenu p = Pause(0);
		Tap(StartPad);
		// In level 0 Start must not open the menu. After level 2 loads, each Start toggles the
		// menu, and the cursor lock and visibility flip with it.
		Assert.False(p.pauseVisible);
		Assert.Equal(1f, Time.timeScale);
		Application.LoadLevel(2);
		Tap(StartPad);
		Assert.True(p.pauseVisible && !Screen.lockCursor && Screen.showCursor);
		Tap(StartPad);
		Assert.True(!p.pauseVisible && Screen.lockCursor && !Screen.showCursor);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseMenu_SettingsVolumesClampAndBack()
	{
		PauseMenu p = Pause(1);
		Tap(StartPad);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		// Return on the second entry opens the settings list with Back highlighted. The Up presses
		// that follow end on Music Volume, as the next assertion shows.
		Assert.Equal("Back", SelectedText(p));
		for (int i = 0; i < 3; i++) Tap(KeyCode.UpArrow);
		// each paused frame moves the volume by 0.02 * 0.2 = 0.4 points
		Hold(KeyCode.LeftArrow, 2);
		// Two held frames lower the value by 0.8 points in total, and the label is expected to
		// show 89%.
		Assert.Equal("Music Volume - 89%", SelectedText(p));
		Tap(KeyCode.DownArrow);
		Hold(KeyCode.RightArrow, 30);
		// Thirty frames at 0.4 points add 12 points, which is more than the room left below 100,
		// so the exact 100 shows the value stops at the top.
		Assert.Equal(100f, PauseMenu.sfxVolume);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		// Back returns to the top menu with Settings still highlighted.
		Assert.Equal("Settings", SelectedText(p));
	}

	[Fact]
	public void PauseMenu_ResumeAndSaveExitAtClampedBottom()
	{
		PauseMenu p = Pause(1);
		Tap(StartPad);
		// Return on the first entry, Resume, closes the menu and restores the time scale.
		Tap(KeyCode.Return);
		Assert.False(p.pauseVisible);
		Assert.Equal(1f, Time.timeScale);
		Tap(StartPad);
		for (int i = 0; i < 5; i++) Tap(KeyCode.DownArrow);
		// Five Down presses end on the last entry, and Return there asks the host to quit.
		Assert.Equal("Save + Exit Game", SelectedText(p));
		Tap(KeyCode.Return);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PauseMenu_BoatIgnoresSailInputWhilePaused()
	{
		PauseMenu p = Pause(1);
		PlayerController boat = Make<PlayerController>("Boat");
		Tap(StartPad);
		Tap(KeyCode.DownArrow);
		// Pad A works as the menu's confirm button here, the same as Return: it opens the settings
		// list and does not raise the sail.
		Tap(KeyCode.JoystickButton0 + (int)Button.A);
		Assert.Equal("Back", SelectedText(p));
		Assert.False(boat.sailUp);
		InputManager.UseKeyboardInput = true;
		// UpArrow raises the sail in keyboard mode (see the next test), but while the game is
		// paused it must leave the sail down.
		Tap(KeyCode.UpArrow);
		Assert.False(boat.sailUp);
	}

	[Fact]
	public void J08_InputManager_KeyboardKeysRaiseAndLowerSailOnFootSpace()
	{
		InputManager.UseKeyboardInput = true;
		PlayerController boat = Make<PlayerController>("Boat");
		ControllerSwitcher sw = boat.gameObject.AddComponent<ControllerSwitcher>();
		Tap(KeyCode.W);
		Assert.True(boat.sailUp);
		Tap(KeyCode.DownArrow);
		Assert.False(boat.sailUp);
		Tap(KeyCode.UpArrow);
		Assert.True(boat.sailUp);
		Tap(KeyCode.S);
		sw.onFootController = Make<OnFootController>("Walker");
		Tap(KeyCode.W);
		// After S, and with an on-foot controller assigned, W no longer raises the sail, while
		// Space does.
		Assert.False(boat.sailUp);
		Tap(KeyCode.Space);
		Assert.True(boat.sailUp);
	}

	[Fact]
	public void KeyboardMode_OtherButtonsAndAxes()
	{
		InputManager.UseKeyboardInput = true;
		Make<ControllerSwitcher>();
		foreach (KeyCode k in new[] { KeyCode.E, KeyCode.LeftControl, KeyCode.Escape, KeyCode.Space, KeyCode.JoystickButton0 + (int)Button.B }) Host.Press(k);
		Host.SetAxis("Horizontal", -1f);
		Host.SetAxis("LeftHorizontal_OSX", 0.5f);
		Assert.True(InputManager.GetButtonDown(Button.X) && InputManager.GetButton(Button.Y) && InputManager.GetButtonDown(Button.START));
		// The pad B code is pressed, but in keyboard mode it does not count as B, so pad codes are
		// ignored there.
		Assert.False(InputManager.GetButton(Button.B));
		Assert.Equal(1f, InputManager.GetAxis(Axis.RightTrigger));
		// The keyboard Horizontal axis is used, and the pad's LeftHorizontal_OSX value of 0.5 is
		// ignored.
		Assert.Equal(-1f, InputManager.GetAxis(Axis.LeftHorizontal));
		Host.Frame(0.02f);
		Host.Release(KeyCode.LeftControl);
		Assert.False(InputManager.GetButtonDown(Button.X));
		// X is reported as down only on the frame it was pressed. Releasing only LeftControl makes
		// Y report up, so LeftControl is the key behind Y.
		Assert.True(InputManager.GetButtonUp(Button.Y));
	}

	[Fact]
	public void PadMode_JoystickCodesAndPadAxesOnly()
	{
		Make<ControllerSwitcher>();
		Host.Press(KeyCode.W);
		Host.Press(KeyCode.JoystickButton0 + (int)Button.X);
		Host.SetAxis("LeftHorizontal_OSX", 0.7f);
		Host.SetAxis("Horizontal", -1f);
		// UseKeyboardInput is not set here, so W does not trigger A; only joystick codes and pad
		// axes count.
		Assert.False(InputManager.GetButtonDown(Button.A));
		Assert.True(InputManager.GetButtonDown(Button.X) && InputManager.GetButton(Button.X));
		Assert.Equal(0.7f, InputManager.GetAxis(Axis.LeftHorizontal));
		Host.Release(KeyCode.JoystickButton0 + (int)Button.X);
		// Up is reported right after the release, with no frame in between.
		Assert.True(InputManager.GetButtonUp(Button.X));
	}

	[Fact]
	public void MenuInput_ReturnEscapeArrowsPlusPad()
	{
		Host.Press(KeyCode.Return);
		Host.Press(KeyCode.DownArrow);
		Host.Press(KeyCode.RightArrow);
		Host.Press(KeyCode.JoystickButton0 + (int)Button.Y);
		Host.SetAxis("LeftHorizontal_OSX", -0.25f);
		// The menu calls accept keyboard keys and pad buttons together, with no ControllerSwitcher
		// present.
		Assert.True(InputManager.GetMenuButtonDown(Button.A) && InputManager.GetMenuButton(Button.START));
		Assert.True(InputManager.GetMenuButtonDown(Button.Y));
		Assert.False(InputManager.GetMenuButton(Button.B));
		// Keyboard and pad values add up: RightArrow gives 1 and the pad's -0.25 brings the total
		// to 0.75.
		Assert.Equal(0.75f, InputManager.GetMenuAxis(Axis.LeftHorizontal));
		Assert.Equal(-1f, InputManager.GetMenuAxis(Axis.LeftVertical));
		Host.Press(KeyCode.Escape);
		Assert.True(InputManager.GetMenuButtonDown(Button.B));
	}
}
