using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : EngineTest
{
	/// <summary>
	/// Pad Y key code: JoystickButton0 offset by the Y button's index.
	/// </summary>
	const KeyCode PadY = KeyCode.JoystickButton0 + (int)Button.Y;
	PlayerController player;
	CameraController cam;
	SmoothFollow follow;
	JournalPageManager pages;

	static Transform Point(float x, float y, float z)
	{
		Transform t = new GameObject("Point").transform;
		t.position = new Vector3(x, y, z);
		return t;
	}

	/// <summary>
	/// Holds localScale.x at 1 for the given length only to give an animation a real duration;
	/// Clip(2) ends after 2 s.
	/// </summary>
	static AnimationClip Clip(float length)
	{
		AnimationClip c = new AnimationClip();
		c.SetCurve("", typeof(Transform), "localScale.x", new AnimationCurve(new Keyframe(0, 1), new Keyframe(length, 1)));
		return c;
	}

	/// <summary>
	/// Two materials each, since the journal code indexes into material arrays.
	/// </summary>
	static T TwoMaterialRenderer<T>() where T : Renderer
	{
		T r = Make<T>();
		r.materials = new[] { new Material(), new Material() };
		return r;
	}

	/// <summary>
	/// Positions within 0.01 units count as equal, so float drift from smoothing does not fail a
	/// test.
	/// </summary>
	static void Near(Vector3 want, Vector3 got)
	{
		Assert.True(Vector3.Distance(want, got) < 0.01f);
	}

	void Scene()
	{
		player = Make<PlayerController>("Boat");
		pages = Make<JournalPageManager>();
		pages.jRef = pages.gameObject.AddComponent<Animation>();
		foreach (string n in "JournalOpen JournalClose JournalPageRight JournalPageLeft".Split()) pages.jRef.AddClip(Clip(2), n);
		pages.jLStatic = TwoMaterialRenderer<MeshRenderer>();
		pages.jRStatic = TwoMaterialRenderer<MeshRenderer>();
		pages.jpSMR = TwoMaterialRenderer<SkinnedMeshRenderer>();
		pages.jP1 = TwoMaterialRenderer<SkinnedMeshRenderer>();
		pages.jP2 = TwoMaterialRenderer<SkinnedMeshRenderer>();
		pages.jPages = new Texture[] { new Texture2D(1, 1) };
		pages.pagesToDisable = new GameObject[0];
		pages.gameObject.AddComponent<JournalBoatController>().journalPageManager = pages;
		cam = Make<Camera>("Camera").gameObject.AddComponent<CameraController>();
		cam.gameObject.AddComponent<Animation>().AddClip(Clip(2), "Intro");
		follow = new GameObject("Follow").AddComponent<SmoothFollow>();
		follow.target = player.transform;
		cam.boatFollowCameraPoint = follow.transform;
		cam.journalCameraPoint = Point(0, 20, 0);
		cam.firstPersonPoint = Point(0, 2, 1);
		Host.Frame(0.02f);
	}

	[Fact]
	public void J09_CameraController_FollowsBehindBoatThenYOpensJournal()
	{
		Scene();
		// With no input the camera is expected 5 up and 10 behind the boat, which starts at the
		// origin.
		Near(new Vector3(0, 5, -10), cam.transform.position);
		Tap(PadY);
		// 70 frames of 0.02 s give the camera time to reach the journal point.
		Host.Run(1.4f, 0.02f);
		Assert.True(CameraController.InJournalMode);
		Near(cam.journalCameraPoint.position, cam.transform.position);
		Assert.True(JournalBoatController.journalBoatSingleton.Active);
		Assert.True(pages.jRef.IsPlaying("JournalOpen"));
		Assert.Same(pages.jPages[0], pages.pMats[3].mainTexture);
	}

	[Fact]
	public void SmoothFollow_StickOrbitsTerrainLiftsAndChaseRidesPath()
	{
		Scene();
		// Full right stick for 0.72 s turns the follow offset a quarter turn, carrying (0, 5, −10)
		// round to (−10, 5, 0).
		Host.SetAxis("RightHorizontal_OSX", 1);
		Host.Run(0.72f, 0.02f);
		Host.SetAxis("RightHorizontal_OSX", 0);
		// 36 frames at 2.5 degrees
		Near(new Vector3(-10, 5, 0), cam.transform.position);
		follow.terrain = Make<Terrain>();
		// Dropping the boat to y = −20 checks that the camera stays at 1.5 over the terrain rather
		// than following it down.
		player.transform.position = new Vector3(0, -20, 0);
		Host.Frame(0.02f);
		Assert.Equal(1.5f, cam.transform.position.y, 3);
		PiecewiseBezier path = Make<PiecewiseBezier>();
		// A straight run along z = 7 whose midpoint at t = 0.5 has x = (−30 + 3·−10 + 3·10 + 30) /
		// 8 = 0. The chase camera is expected at that point's x and z, still at height 1.5.
		path.bezierPoints = new[] { new PiecewiseBezier.BezierCurve { startPoint = new Vector3(-30, 0, 7), startControl = new Vector3(-10, 0, 7), endControl = new Vector3(10, 0, 7), endPoint = new Vector3(30, 0, 7) } };
		follow.path = path;
		follow.InChaseMode = true;
		// Y during a chase must not open the journal, so the state stays BoatFollow.
		Tap(PadY);
		Near(new Vector3(0, 1.5f, 7), cam.transform.position);
		Assert.Equal(CameraController.CameraState.BoatFollow, cam.CurrentCameraState);
	}

	[Fact]
	public void Journal_BlockedOnPathClosedByYAndRelayedByAnimationEvents()
	{
		Scene();
		// Any path on the player blocks the journal, so this Y does nothing; once the path is
		// cleared, the next Y opens it.
		player.path = Make<PiecewiseBezier>();
		Tap(PadY);
		Assert.False(CameraController.InJournalMode);
		player.path = null;
		Tap(PadY);
		Host.Run(1.4f, 0.02f);
		// A third Y closes the journal; after the 2 s close clip the camera is back on the follow
		// point.
		Tap(PadY);
		Assert.Equal(CameraController.CameraState.BoatFollow, cam.CurrentCameraState);
		Assert.False(JournalBoatController.journalBoatSingleton.Active);
		Assert.True(pages.jRef.IsPlaying("JournalClose"));
		Host.Run(2f, 0.02f);
		Near(follow.transform.position, cam.transform.position);
		// The relay forwards animation-event messages by name to its page manager, setting and
		// clearing journalOpened.
		CameraAnimationScript relay = cam.gameObject.AddComponent<CameraAnimationScript>();
		relay.jRef = pages;
		relay.SendMessage("SendJournalOpen");
		Assert.True(pages.journalOpened);
		relay.SendMessage("SendJournalClose");
		Assert.False(pages.journalOpened);
	}

	[Fact]
	public void CutScenes_RestoreFirstPersonOrFollowAndShakeSettles()
	{
		Scene();
		cam.SetCameraState(CameraController.CameraState.FirstPerson);
		Host.Frame(0.02f);
		Near(cam.firstPersonPoint.position, cam.transform.position);
		// InCutScene must be set before the coroutine's first yield. 2.1 s outlasts the 2 s Intro,
		// so the earlier first-person state comes back with a near clip plane of 0.15.
		cam.StartCoroutine(cam.PlayCutScene("Intro"));
		Assert.True(cam.InCutScene && cam.animation.IsPlaying("Intro"));
		Host.Run(2.1f, 0.02f);
		Assert.Equal(CameraController.CameraState.FirstPerson, cam.CurrentCameraState);
		Assert.Equal(0.15f, cam.camera.nearClipPlane);
		cam.SetCameraState(CameraController.CameraState.BoatFollow);
		cam.StartCoroutine(cam.PlayCutSceneHard("Intro"));
		Assert.True(cam.InCutScene);
		Host.Run(2.1f, 0.02f);
		Assert.Equal(CameraController.CameraState.BoatFollow, cam.CurrentCameraState);
		Assert.True(player.controllerActive);
		// Holding keyboard Y should knock the rotation more than half a degree off the follow
		// point's, and it must settle to within 0.01 degrees in 0.4 s.
		Host.Press(KeyCode.Y);
		Host.Frame(0.02f);
		Assert.True(Quaternion.Angle(follow.transform.rotation, cam.transform.rotation) > 0.5f);
		Host.Run(0.4f, 0.02f);
		Assert.True(Quaternion.Angle(follow.transform.rotation, cam.transform.rotation) < 0.01f);
	}

	[Fact]
	public void J10_CinematicBars_GrowInCutSceneAndLayer8CullsAt1000()
	{
		Scene();
		// The bars draw with blackTex, so it needs a texture; LayerCullDistances sets layer 8 on
		// its first frame.
		cam.gameObject.AddComponent<CinematicBars>().blackTex = new Texture2D(1, 1);
		cam.gameObject.AddComponent<LayerCullDistances>();
		Host.Frame(0.02f);
		Assert.Equal(1000f, cam.camera.layerCullDistances[8]);
		Assert.Empty(Host.Drawn);
		cam.StartCoroutine(cam.PlayCutScene("Intro"));
		// One second into the 2 s Intro both bars are at full height. The next 1.5 s runs past the
		// clip's end, and by then the bars are gone.
		Host.Run(1f, 0.02f);
		// 5% of 1080
		Assert.Equal(new[] { 54f, 54f }, Host.Drawn.Select(d => d.rect.height));
		Host.Run(1.5f, 0.02f);
		Assert.Empty(Host.Drawn);
	}

	[Fact]
	public void DeathEffects_VignetteFromDamageWhiteOutWhileDying()
	{
		// No Scene here: a bare camera with the vignette, the damage controller and a QTE is
		// enough.
		MinimalistVignetting v = Make<Camera>().gameObject.AddComponent<MinimalistVignetting>();
		v.vignetteIntensity = 0.375f;
		v.gameObject.AddComponent<DeathEffects>();
		Make<BoatDamageController>();
		TippedQTE qte = Make<TippedQTE>();
		qte.DamagePlayer();
		Host.Run(2f, 0.02f);
		Assert.Equal(5 / 3f, v.vignetteIntensity, 3);
		// One hit gives 5/3 after 2 s. Two more hits leave the player dying: the vignette falls
		// back to its 0.375 base and the white-out takes over.
		qte.DamagePlayer();
		qte.DamagePlayer();
		Host.Run(10f, 0.02f);
		Assert.Equal(0.375f, v.vignetteIntensity, 3);
		Assert.Equal(40f, v.whiteOutIntensity, 3);
		Assert.Equal(0.1f, v.whiteOutOffset, 3);
		// With DeathEffects disabled, SetVignetting adds its offset to the base: 0.375 + 0.5 =
		// 0.875.
		SetVignetting set = v.gameObject.AddComponent<SetVignetting>();
		set.minimalistVignetting = v;
		set.vignetteIntesityOffset = 0.5f;
		set.blackOutIntensity = 0.3f;
		v.gameObject.GetComponent<DeathEffects>().enabled = false;
		Host.Frame(0.02f);
		Assert.Equal(0.875f, v.vignetteIntensity, 3);
		Assert.Equal(0.3f, v.blackOutIntensity, 3);
	}

	[Fact]
	public void SatelliteFollowers_CopyWholePoseOrOnlyHeading()
	{
		// Follower a copies the whole pose. Follower b copies position and only the heading:
		// Euler(30, 90, 0) loses its 30-degree pitch, so its forward is +x.
		Transform target = Point(1, 2, 3);
		target.rotation = Quaternion.Euler(30, 90, 0);
		SatelliteFollower a = Make<SatelliteFollower>();
		SatelliteFollower2 b = Make<SatelliteFollower2>();
		a.followPoint = b.followPoint = target;
		Host.Frame(0.02f);
		Near(target.position, a.transform.position);
		Assert.True(target.rotation == a.transform.rotation);
		Near(target.position, b.transform.position);
		Near(Vector3.right, b.transform.forward);
	}
}
