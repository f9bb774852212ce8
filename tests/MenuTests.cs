/*
 * Drives the title menus with keyboard taps and clicks, checking what is drawn, which level loads
 * and what is saved. Title builds the main camera, the boat and the title menu. All its styles
 * share one GUIStyle except the selected ones, which use sel so SelectedText can find the
 * highlighted row by reference. ToMain waits out the splash and passes the prompt. OldMenu builds
 * the older click menu with an inactive boat rig and a 2 s Credits clip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
	readonly GUIStyle sel = new GUIStyle();

	static PlayerController Boat()
	{
		GameObject b = new GameObject("Boat");
		PlayerController p = b.AddComponent<PlayerController>();
		b.AddComponent<SailBody>();
		b.AddComponent<PlayerLoader>();
		b.AddComponent<ControllerSwitcher>();
		return p;
	}

	MainMenuIGF Title()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<MinimalistVignetting>();
		Boat();
		MainMenuIGF m = Make<MainMenuIGF>("Menu");
		m.titleStyle = m.promptStyle = m.subMenuStyle = m.creditsStyle = m.settingsStyle = new GUIStyle();
		m.subMenuSelectedStyle = m.selectedSettingsStyle = sel;
		m.splashTexture = new Texture2D(800, 450);
		return m;
	}

	static void ToMain()
	{
		// 6.1 s covers the splash and its fade up to the prompt.
		Host.Run(6.1f, 0.02f);
		Tap(KeyCode.Return);
	}

	static void Taps(KeyCode key, int n)
	{
		for (int i = 0; i < n; i++) Tap(key);
	}

	string SelectedText()
	{
		return Host.Drawn.First(d => d.style == sel).text;
	}

	static MenuGroundScroller Ground(PlayerController boat)
	{
		GameObject g = new GameObject("Ground");
		g.transform.localScale = new Vector3(100f, 1f, 100f);
		g.AddComponent<MeshRenderer>();
		MenuGroundScroller s = g.AddComponent<MenuGroundScroller>();
		s.playerTransform = boat.transform;
		return s;
	}

	static MenuScreen OldMenu()
	{
		Boat();
		GameObject rig = new GameObject("Rig");
		rig.active = false;
		MenuScreen m = Make<MenuScreen>("Menu Camera");
		m.gameObject.AddComponent<Camera>();
		AnimationClip clip = new AnimationClip();
		clip.name = "Credits";
		clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 0)));
		Animation a = m.gameObject.AddComponent<Animation>();
		a.AddClip(clip, "Credits");
		a.clip = clip;
		m.boatCamera = rig.AddComponent<Camera>();
		m.cameraFollow = rig.AddComponent<SmoothFollow>();
		m.cameraController = rig.AddComponent<CameraController>();
		m.itemSearch = rig.AddComponent<ItemSearch>();
		return m;
	}

	[Fact]
	public void J04_MainMenuIGF_SplashPromptThenNewGameLoadsVillage()
	{
		MainMenuIGF m = Title();
		// A recorded pickup that New Game must wipe.
		SaveManager.ItemPickUpTriggered("Rope");
		Host.Run(1f, 0.02f);
		Assert.Contains(Host.Drawn, d => d.texture == m.splashTexture);
		Host.Run(5.1f, 0.02f);
		Assert.True(DrewText("Press Start / Enter"));
		Tap(KeyCode.Return);
		Assert.Equal("New Game", SelectedText());
		Tap(KeyCode.Return);
		// 2.5 s of fade before the load.
		Host.Run(2.5f, 0.02f);
		Assert.Equal("Village", Host.Loads.Single());
		Assert.False(SaveManager.CheckItemPickedUp("Rope"));
		Assert.True(SaveManager.CheckPreviousData());
	}

	[Fact]
	public void MainList_ClampsAndShowsContinueOnlyWithData()
	{
		Title();
		ToMain();
		// Up on the top row stays put. Without previous data Continue is not listed, and six downs
		// reach the last row.
		Tap(KeyCode.UpArrow);
		Assert.Equal("New Game", SelectedText());
		Assert.False(DrewText("Continue"));
		Taps(KeyCode.DownArrow, 6);
		Assert.Equal("Save + Exit Game", SelectedText());
		Tap(KeyCode.Return);
		Assert.True(Host.QuitRequested);
		SaveManager.SetPreviousData();
		// With data and a saved location in level 3, Continue appears at the top and loads that
		// level.
		SaveManager.SaveLoadLocation(3, 1);
		Taps(KeyCode.UpArrow, 6);
		Assert.Equal("Continue", SelectedText());
		Tap(KeyCode.Return);
		Host.Run(2.5f, 0.02f);
		Assert.Equal(3, Host.Loads.Single());
	}

	[Fact]
	public void Settings_RowsChangeValuesAndAreSavedOnLeaving()
	{
		Title();
		ToMain();
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		// Right on the first settings row switches input to keyboard. The quality row clamps at
		// both ends: four lefts reach Fastest and six rights reach Fantastic.
		Tap(KeyCode.RightArrow);
		Assert.True(DrewText("Keyboard"));
		Tap(KeyCode.DownArrow);
		Taps(KeyCode.LeftArrow, 4);
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Taps(KeyCode.RightArrow, 6);
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Tap(KeyCode.DownArrow);
		// The next row is toggled. The row after it is music volume, lowered by holding left for 1
		// s.
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.DownArrow);
		Host.Press(KeyCode.LeftArrow);
		Host.Run(1f, 0.02f);
		Host.Release(KeyCode.LeftArrow);
		Assert.Equal(0.65f, PauseMenu.MusicVolume, 2);
		// Escape leaves settings and saves them, so overwriting the live values and calling
		// LoadSettings brings back the saved ones.
		Tap(KeyCode.Escape);
		Assert.Equal("Settings", SelectedText());
		InputManager.UseKeyboardInput = Screen.fullScreen = false;
		QualitySettings.currentLevel = QualityLevel.Good;
		PauseMenu.MusicVolume = 0.9f;
		SaveManager.LoadSettings();
		Assert.True(InputManager.UseKeyboardInput && Screen.fullScreen);
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Assert.Equal(0.65f, PauseMenu.MusicVolume, 2);
		// Back in settings, the seventh row returns to the main list with Settings still selected.
		Tap(KeyCode.Return);
		Taps(KeyCode.DownArrow, 6);
		Assert.Equal("Return to Main", SelectedText());
		Tap(KeyCode.Return);
		Assert.Equal("Settings", SelectedText());
	}

	[Fact]
	public void Credits_ScrollAfterFadeFasterWithAThenReturnToList()
	{
		Title();
		ToMain();
		Taps(KeyCode.DownArrow, 2);
		Tap(KeyCode.Return);
		Host.Run(2.5f, 0.02f);
		// After 2.5 s of fade the credits are the only thing drawn. Holding Return speeds the
		// scroll, so 10 s is enough for it to end and return to the list.
		Assert.StartsWith("Team Dust", Host.Drawn.Single().text);
		Host.Press(KeyCode.Return);
		Host.Run(10f, 0.02f);
		Assert.Equal("Credits", SelectedText());
	}

	[Fact]
	public void J05_TitleBoat_GroundScrollsBoatSwingsTrailFollows()
	{
		PlayerController boat = Boat();
		boat.transform.position = new Vector3(0f, 0f, 5f);
		MenuGroundScroller s = Ground(boat);
		MainMenuBoatRotator r = Make<MainMenuBoatRotator>("Pivot");
		r.playerTransform = boat.transform;
		r.menuGroundScroller = s;
		MenuTailController tail = Make<MenuTailController>("Trail");
		tail.tailEmitter = tail.gameObject.AddComponent<ParticleEmitter>();
		tail.groundScroller = s;
		Host.Run(1f, 0.02f);
		// Speed climbs to 5 within a second and the trail follows it, with emission 10 and z
		// velocity 2.
		Assert.Equal(5f, s.scrollSpeed, 2);
		// sum of 0.02 * 0.1k / 100 over k = 1..50
		Assert.Equal(-0.0255f, s.renderer.material.GetTextureOffset("_MainTex").y, 4);
		Assert.Equal(10f, tail.tailEmitter.maxEmission, 2);
		Assert.Equal(2f, tail.tailEmitter.localVelocity.z, 2);
		// The left stick swings the boat to +x and shifts the texture offset the other way.
		Host.SetAxis("LeftHorizontal_OSX", 1f);
		Host.Run(1f, 0.02f);
		Assert.True(boat.transform.position.x > 0.5f);
		Assert.True(s.renderer.material.GetTextureOffset("_MainTex").x < 0f);
	}

	[Fact]
	public void GroundScroller_BoostCapsAt30SailDownStopsAtZero()
	{
		MenuGroundScroller s = Ground(Boat());
		// Full trigger for 4 s hits the 30 cap. Releasing it drops speed to 20 on the next frame,
		// and B lowers the sail so speed falls to 0.
		Host.SetAxis("RightTrigger_OSX", 1f);
		Host.Run(4f, 0.02f);
		Assert.Equal(30f, s.scrollSpeed);
		Host.SetAxis("RightTrigger_OSX", 0f);
		Host.Frame(0.02f);
		Assert.Equal(20f, s.scrollSpeed);
		Tap(KeyCode.JoystickButton0 + (int)Button.B);
		Host.Run(5f, 0.02f);
		Assert.Equal(0f, s.scrollSpeed);
	}

	[Fact]
	public void J06_MenuScreen_NewGameLoadsDustAndStartsFreshSave()
	{
		MenuScreen m = OldMenu();
		SaveManager.ItemPickUpTriggered("Rope");
		Host.Frame(0.02f);
		Assert.False(DrewText("Continue"));
		// Buttons sit at x = 1700: 730 continue, 800 new game, 860 instructions, 930 credits, 1000
		// quit.
		Host.Click(1700, 800);
		Host.Frame(0.02f);
		Assert.Equal("Dust", Host.Loads.Single());
		Assert.True(SaveManager.CheckPreviousData());
		Assert.False(SaveManager.CheckItemPickedUp("Rope"));
		Assert.False(m.enabled);
	}

	[Fact]
	public void MenuScreen_InstructionsCreditsQuitAndContinue()
	{
		MenuScreen m = OldMenu();
		Host.Frame(0.02f);
		Host.Click(1700, 860);
		Host.Frame(0.02f);
		Host.Frame(0.02f);
		Assert.True(DrewText("View Journal") && !DrewText("Quit"));
		// Instructions hand the view to the boat camera and free the player; Escape brings the
		// menu back.
		Assert.True(m.boatCamera.enabled && !m.camera.enabled && !PlayerController.playerControllerSingleton.halted);
		Tap(KeyCode.Escape);
		Assert.True(DrewText("Quit") && m.camera.enabled && !m.boatCamera.enabled);
		Host.Click(1700, 930);
		// Credits hide the menu while the 2 s clip plays.
		Host.Run(0.1f, 0.02f);
		Assert.False(DrewText("Quit"));
		Host.Run(2f, 0.02f);
		Host.Click(1700, 1000);
		Host.Frame(0.02f);
		Assert.True(Host.QuitRequested);
		SaveManager.SetPreviousData();
		Host.Click(1700, 730);
		Host.Frame(0.02f);
		Assert.Equal("Dust", Host.Loads.Single());
	}

	[Fact]
	public void OlderMenus_ButtonsAndSplashLoadTheirLevels()
	{
		MainMenu m = Make<MainMenu>();
		m.playName = "Level1";
		m.creditNum = 2;
		Make<CreditsMenu>();
		Make<Splash>().fadeTimer = 1f;
		// Four clicks over the three menus: one quits, and the loads run Level1, then level 2,
		// then level 0. After 1 s the splash loads MainMenu as the fourth.
		foreach (Vector2 p in new[] { new Vector2(600, 500), new Vector2(600, 570), new Vector2(400, 820), new Vector2(600, 650) })
		{
			Host.Click(p.x, p.y);
			Host.Frame(0.02f);
		}
		Assert.True(Host.QuitRequested);
		Assert.Equal(new object[] { "Level1", 2, 0 }, Host.Loads);
		Host.Run(1f, 0.02f);
		Assert.Equal("MainMenu", Host.Loads[3]);
	}
}
