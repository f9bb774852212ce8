/*
 * Walks through the story scripts: cutscene triggers, voice-over starts, sail and journal prompts,
 * the oasis ending, scene switching with load points, and saving. Player builds the boat tagged
 * Player together with the collider that every trigger test passes as the entering body, and Rig
 * adds a camera controller whose follow and journal points share one transform. Tests set up save
 * state through SaveManager before creating components, then step frames and check what was drawn,
 * what loaded, and where the player ended up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests : EngineTest
{
	const KeyCode PadY = KeyCode.JoystickButton0 + (int)Button.Y;
	PlayerController player;
	Collider body;
	CameraController cam;

	void Player()
	{
		// The Player tag on the boat is set here, before any trigger is entered.
		player = Make<PlayerController>("Boat");
		player.tag = "Player";
		body = player.gameObject.AddComponent<Collider>();
		player.gameObject.AddComponent<PlayerLoader>();
		player.gameObject.AddComponent<SailBody>();
		Make<JournalBoatController>();
		Make<HelpPopups>();
	}

	void Rig()
	{
		Player();
		cam = Make<Camera>().gameObject.AddComponent<CameraController>();
		// Both camera points share one transform, so either camera state can be reached without
		// extra setup.
		cam.boatFollowCameraPoint = cam.journalCameraPoint = Make<SmoothFollow>().transform;
	}

	static Animation Clip(GameObject go)
	{
		Animation a = go.AddComponent<Animation>();
		a.clip = new AnimationClip { name = "Cut" };
		// A flat scale curve keyed from 0 to 1 gives a one-second clip that changes nothing
		// visible; the cutscene timings below depend on that length.
		a.clip.SetCurve("", typeof(Transform), "localScale.x", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)));
		return a;
	}

	static AudioSource Voice()
	{
		Make<AudioManager>();
		return Make<AudioSource>().gameObject.AddComponent<VoiceOverFX>().audio;
	}

	[Fact]
	public void J11_POITrigger_PlaysOnceDucksMusicRestoresCamera()
	{
		Rig();
		AudioSource music = Make<AudioSource>();
		music.gameObject.AddComponent<MusicManager>();
		POITrigger poi = Make<POITrigger>();
		poi.cutSceneName = "Well";
		poi.POIAnimation = Clip(poi.gameObject);
		poi.POIAnimationPoint = new GameObject().transform;
		poi.POIAnimationPoint.position = new Vector3(5, 6, 7);
		Host.Frame(0.02f);
		poi.SendMessage("OnTriggerEnter", body);
		Host.Frame(0.02f);
		Assert.True(cam.InCutScene);
		Assert.True(cam.transform.position == new Vector3(5, 6, 7));
		// Music is lowered during the cutscene to 0.27, which is 0.3 times the 0.9 it returns to
		// afterwards.
		Assert.Equal(0.27f, music.volume, 3);
		Assert.True(SaveManager.CheckCutscene("Well"));
		// 1.1 seconds is just past the one-second clip, so the cutscene has ended and the camera
		// is back to following the boat.
		Host.Run(1.1f, 0.02f);
		Assert.Equal(CameraController.CameraState.BoatFollow, cam.CurrentCameraState);
		Assert.Equal(0.9f, music.volume, 3);
		// Unity's bool conversion is false for a destroyed object, so this shows the trigger
		// removed itself once it had played.
		Assert.False(poi);
	}

	[Fact]
	public void POITrigger_AlreadySeenIsRemovedAtStart()
	{
		// Marking the cutscene as already seen before the trigger starts makes the trigger remove
		// its object on the first frame.
		SaveManager.CutSceneTriggered("Well");
		POITrigger poi = Make<POITrigger>();
		poi.cutSceneName = "Well";
		Host.Frame(0.02f);
		Assert.False(poi.gameObject);
	}

	[Fact]
	public void OnStartCutScene_PlaysVoiceAndHardCutSceneThenGoes()
	{
		Rig();
		Clip(cam.gameObject);
		AudioSource voice = Voice();
		OnStartCutScene s = Make<OnStartCutScene>();
		s.startAudioClipName = "ItemRustle";
		s.startAnimationClipName = "Cut";
		s.length = 2;
		Host.Frame(0.02f);
		Assert.Equal("ItemRustle", voice.clip.name);
		Assert.True(voice.isPlaying);
		Assert.True(cam.InCutScene && cam.animation.IsPlaying("Cut"));
		Host.Run(1.1f, 0.02f);
		// The camera goes back to following the boat once the one-second clip ends, but the
		// component stays alive until its length of 2 seconds has passed.
		Assert.Equal(CameraController.CameraState.BoatFollow, cam.CurrentCameraState);
		Host.Run(1f, 0.02f);
		Assert.False(s);
	}

	[Fact]
	public void J12_ForceSailDown_PromptsJournalAfterCutSceneThenRaiseSail()
	{
		Rig();
		ForceSailDownThenPrompt f = Make<ForceSailDownThenPrompt>();
		player.sailUp = true;
		cam.SetCameraState(CameraController.CameraState.InAnimation);
		f.SendMessage("OnTriggerEnter", body);
		Host.Frame(0.02f);
		Assert.False(player.sailUp);
		// The sail is lowered at once, but the prompt waits while the camera is still in an
		// animation.
		Assert.False(DrewText("View Journal"));
		cam.SetCameraState(CameraController.CameraState.BoatFollow);
		Host.Frame(0.02f);
		Assert.True(DrewText("View Journal"));
		Tap(PadY);
		Host.Frame(0.02f);
		Assert.False(DrewText("View Journal"));
		// The first Y closes the journal prompt. Raise Sail appears only after the second Y.
		Assert.False(DrewText("Raise Sail"));
		Tap(PadY);
		Assert.True(DrewText("Raise Sail"));
	}

	[Fact]
	public void JournalReminder_RepeatsAfterCutSceneUntilJournalOrItem()
	{
		Player();
		Make<OnFootJournal>();
		SaveManager.CutSceneTriggered("Map");
		JournalReminder r = Make<JournalReminder>();
		r.itemType = ItemType.Mast;
		r.cutSceneName = "Map";
		// The reminder starts only for a cutscene already marked as seen. It has not appeared by
		// 51.2 seconds and is drawn by 51.5 seconds.
		Host.Run(51.2f, 0.1f);
		Assert.False(DrewText("View Journal"));
		Host.Run(0.3f, 0.1f);
		Assert.True(DrewText("View Journal"));
		JournalBoatController.journalBoatSingleton.hasBeenOpened = true;
		Host.Frame(0.1f);
		// Opening the journal removes the reminder. The second reminder is removed once the
		// matching item is in the inventory.
		Assert.False(r);
		r = Make<JournalReminder>();
		r.itemType = ItemType.Mast;
		Inventory.AddItem(ItemType.Mast);
		Host.Frame(0.1f);
		Assert.False(r);
	}

	EnterOasis Oasis(int dynamite, out Rigidbody rock)
	{
		Player();
		// The item type is used with its spelling as it stands. The count decides whether the
		// oasis prompt appears.
		for (int i = 0; i < dynamite; i++) Inventory.AddItem(ItemType.Dyanmite);
		EnterOasis o = Make<EnterOasis>();
		o.rigidbodyParent = new GameObject();
		rock = Make<Rigidbody>();
		rock.transform.parent = o.rigidbodyParent.transform;
		// The rock sits one unit in +x from the explosion point, which is the oasis itself, so the
		// blast should push it along +x.
		rock.transform.position = new Vector3(1, 0, 0);
		o.explosionPoint = o.transform;
		o.colliders = new[] { Make<Collider>() };
		// The win scene should load this long after the blast, as J13 checks.
		o.loadTime = 1;
		Host.Frame(0.02f);
		o.SendMessage("OnTriggerEnter", body);
		Host.Frame(0.02f);
		return o;
	}

	[Fact]
	public void J13_EnterOasis_EnterBlastsRocksAndLoadsWinScene()
	{
		Rigidbody rock;
		EnterOasis o = Oasis(3, out rock);
		Assert.True(DrewText("Enter The Oasis?") && player.halted);
		Host.Click(960, 480);
		Host.Frame(0.02f);
		// After the click the rock is thrown outward, the blocking colliders are deactivated and
		// the player is free to move.
		Assert.True(rock.velocity.x > 1);
		Assert.False(o.colliders[0].gameObject.active);
		Assert.False(player.halted);
		Host.Run(0.9f, 0.02f);
		Assert.Empty(Host.Loads);
		Host.Run(0.2f, 0.02f);
		// The load has not happened at about 0.92 seconds and has happened by about 1.12 seconds,
		// which brackets loadTime.
		Assert.Equal("WinScene", Host.Loads.Last());
	}

	[Fact]
	public void EnterOasis_BelowThreeDynamiteNoPromptExploreCloses()
	{
		Rigidbody rock;
		EnterOasis o = Oasis(2, out rock);
		// With two sticks of dynamite, entering shows no prompt and does not halt the player.
		Assert.False(DrewText("Enter The Oasis?") || player.halted);
		Inventory.AddItem(ItemType.Dyanmite);
		o.SendMessage("OnTriggerEnter", body);
		Host.Click(960, 650);
		Host.Run(2f, 0.02f);
		Assert.False(EnterOasis.enterOasisVisible || player.halted);
		Assert.Empty(Host.Loads);
		// After a third stick, entering again opens the prompt, and the click closes it without a
		// blast or a level load.
		Assert.True(rock.velocity == Vector3.zero);
	}

	[Fact]
	public void MultipleEndings_FourDynamitePicksSecondEnding()
	{
		for (int i = 0; i < 4; i++) Inventory.AddItem(ItemType.Dyanmite);
		AudioSource voice = Voice();
		MultipleEndings m = Make<MultipleEndings>();
		m.endingOneName = "Item Jingle - Harp";
		m.endingTwoName = "ItemRustle";
		m.fourPlus = new GameObject();
		m.fivePlus = new GameObject();
		Host.Frame(0.02f);
		Assert.Equal("ItemRustle", voice.clip.name);
		// Four dynamite selects the second ending's voice clip and shows fourPlus only; fivePlus
		// stays hidden.
		Assert.True(m.fourPlus.active);
		Assert.False(m.fivePlus.active);
	}

	[Fact]
	public void J14_SceneSwitch_FadesLoadsAndLoadPointPlacesAndSaves()
	{
		Player();
		MinimalistVignetting fade = Make<MinimalistVignetting>();
		SceneSwitchTrigger s = Make<SceneSwitchTrigger>();
		s.sceneName = "Canyon";
		s.loadState = 2;
		s.SendMessage("OnTriggerEnter", body);
		Host.Run(1.9f, 0.02f);
		// The fade runs for about two seconds before the scene loads: nothing has loaded at 1.9
		// seconds, and the load has happened by 2.1, with the screen almost fully dark.
		Assert.Empty(Host.Loads);
		Host.Run(0.2f, 0.02f);
		Assert.Equal("Canyon", Host.Loads.Single());
		Assert.True(fade.blackOutIntensity >= 0.99f);
		Application.LoadLevel(3);
		Host.Loads.Clear();
		SceneLoadPoint p = Make<SceneLoadPoint>();
		p.loadIndex = 2;
		p.sailUp = true;
		p.transform.position = new Vector3(4, 0, 9);
		Host.Frame(0.02f);
		// The load point whose index matches the last load state places the player, applies its
		// sail setting, and saves the current scene and index.
		Assert.True(player.transform.position == p.transform.position);
		Assert.True(player.sailUp);
		Assert.Equal(3, SaveManager.GetSceneIndex());
		Assert.Equal(2, SaveManager.GetLoadIndex());
	}

	[Fact]
	public void SceneLoadPoint_IgnoresOtherIndexAndUsesSavedOneOnContinue()
	{
		Player();
		SceneSwitchTrigger.RecentLoadState = 2;
		Make<SceneLoadPoint>().loadIndex = 1;
		Host.Frame(0.02f);
		// A load point whose index differs from the recent state leaves the player at the origin
		// and saves no load index.
		Assert.True(player.transform.position == Vector3.zero);
		Assert.Equal(-1, SaveManager.GetLoadIndex());
		// With the recent state at -1, the saved location decides which load point is used, as on
		// continuing a saved game.
		SceneSwitchTrigger.RecentLoadState = -1;
		SaveManager.SaveLoadLocation(3, 1);
		SceneLoadPoint p = Make<SceneLoadPoint>();
		p.loadIndex = 1;
		p.transform.position = new Vector3(7, 0, 0);
		Host.Frame(0.02f);
		Assert.True(player.transform.position == p.transform.position);
	}

	[Fact]
	public void SaveOpeningAndWhaleLoadPoint_SaveLocation()
	{
		Player();
		Application.LoadLevel(5);
		Host.Loads.Clear();
		Make<SaveOpening>();
		Host.Frame(0.02f);
		Assert.Equal(5, SaveManager.GetSceneIndex());
		// The opening saves the current scene with load index 0.
		Assert.Equal(0, SaveManager.GetLoadIndex());
		SaveManager.SetWhaleCompleted();
		WhaleSceneLoadPoint w = Make<WhaleSceneLoadPoint>();
		w.whaleCompletePoint = new GameObject().transform;
		w.whaleCompletePoint.position = new Vector3(0, 0, 50);
		Host.Frame(0.02f);
		Assert.True(player.transform.position == w.whaleCompletePoint.position);
		// With the whale section complete, the whale load point moves the player to its completion
		// point and resets the saved load index to -1.
		Assert.Equal(-1, SaveManager.GetLoadIndex());
	}

	[Fact]
	public void SaveManager_RoundTripsAndClearDataKeepsSettings()
	{
		SaveManager.CutSceneTriggered("Well");
		SaveManager.ItemPickUpTriggered("Rope");
		PauseMenu.MusicVolume = 0.4f;
		SaveManager.SaveSettings();
		Assert.True(SaveManager.CheckCutscene("Well") && SaveManager.CheckItemPickedUp("Rope"));
		SaveManager.ClearData();
		// ClearData wipes cutscene and item progress, but saved settings survive it: LoadSettings
		// still brings back the 0.4 volume.
		Assert.False(SaveManager.CheckCutscene("Well") || SaveManager.CheckItemPickedUp("Rope"));
		PauseMenu.MusicVolume = 1;
		SaveManager.LoadSettings();
		Assert.Equal(0.4f, PauseMenu.MusicVolume, 3);
	}
}
