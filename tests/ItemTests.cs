/*
 * Covers obstacles, item pickups, item collection and search, dynamite voice-over, the journal and
 * its page textures, and popups, mostly in 0.1 s frames. Small builders set up what each behaviour
 * reads. OnFoot gives an OnFootPlayer collider plus the managers a pickup needs, and Boat gives a
 * main camera in manual control, a journal controller and a player. Journal gives a page manager
 * over six distinct pages and an end texture. Shown reads the four page materials' textures so a
 * page turn can be checked as a whole spread.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : EngineTest
{
	const KeyCode X = KeyCode.JoystickButton18;
	/// <summary>
	/// Widths 1 to 6 make each page a distinct object for Same and Equal checks.
	/// </summary>
	readonly Texture[] pages = Enumerable.Range(1, 6).Select(i => new Texture2D(i, 1)).ToArray();
	readonly Texture end = new Texture2D(9, 9);

	static void Wait(float seconds = 0.1f) => Host.Run(seconds, 0.1f);

	static GameObject[] Named(string name) => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name).ToArray();

	static Collider Tagged(string tag)
	{
		var c = Make<Collider>();
		c.tag = tag;
		return c;
	}

	[Fact]
	public void J15_RockHurtsPlayerAndExplodes_BreaksOnWhale_GateEnables()
	{
		Make<TippedQTE>().gameObject.AddComponent<BoatDamageController>();
		var rocks = new[] { Make<ChaseObstacle>(), Make<ChaseObstacle>() };
		foreach (var r in rocks)
		{
			r.explosion = new GameObject("Boom");
			r.transform.position = Vector3.one;
		}
		var target = Make<Collider>();
		target.enabled = false;
		var gate = Make<EnableColliderTrigger>();
		gate.toEnable = target;
		var whale = Tagged("Whale");
		// Rocks hit the player and the whale; the gate must ignore the whale and open only for the
		// on-foot player.
		rocks[0].SendMessage("OnTriggerEnter", Tagged("Player"));
		rocks[1].SendMessage("OnTriggerEnter", whale);
		gate.SendMessage("OnTriggerEnter", whale);
		Assert.False(target.enabled);
		gate.SendMessage("OnTriggerEnter", Tagged("OnFootPlayer"));
		// Destroy takes effect at the end of a frame, so one frame runs before checking that the
		// rocks and the gate are gone.
		Wait();
		Assert.Equal(1, BoatDamageController.damageSingleton.DamageLevel);
		Assert.False(rocks[0] || rocks[1] || gate);
		Assert.True(target.enabled);
		// Each rock leaves its explosion at its own position, Vector3.one.
		Assert.Equal(2, Named("Boom").Count(g => g.transform.position == Vector3.one));
	}

	static Collider OnFoot()
	{
		Make<AudioManager>();
		Make<HelpPopups>();
		var c = Tagged("OnFootPlayer");
		Make<ControllerSwitcher>().onFootController = c.gameObject.AddComponent<OnFootController>();
		return c;
	}

	static ItemPickup Pickup()
	{
		var p = Make<ItemPickup>();
		p.itemType = ItemType.Anchor;
		p.pickupName = "Anchor1";
		p.message = "Found an anchor";
		// One frame lets the pickup start before the test drives it.
		Wait();
		return p;
	}

	[Fact]
	public void J16_ItemPickup_XCollectsSavesStaysGone()
	{
		var foot = OnFoot();
		var p = Pickup();
		// The twin is cloned before collection, so it has the same pickup name. A copy made after
		// the pickup is saved must destroy itself.
		var twin = Object.Instantiate(p);
		p.SendMessage("OnTriggerEnter", foot);
		Tap(X);
		Assert.False(p);
		Assert.Equal(1, Inventory.GetItemCount(ItemType.Anchor));
		Assert.True(DrewText("Found an anchor"));
		// The rustle, then the jingle, each as one-shot audio.
		Assert.Equal(new[] { "ItemRustle", "Item Jingle - Harp" }, Named("One shot audio").Select(g => g.GetComponent<AudioSource>().clip.name));
		var again = Object.Instantiate(twin);
		Wait();
		Assert.False(again);
	}

	[Fact]
	public void ItemPickup_IgnoresXOutsideZoneOrNotOnFoot()
	{
		var foot = OnFoot();
		var p = Pickup();
		var switcher = ControllerSwitcher.controllerSwitcherSingleton;
		// Three misses in turn: not on foot, a boat-tagged collider, and leaving the zone before
		// X.
		switcher.onFootController = null;
		p.SendMessage("OnTriggerEnter", foot);
		Tap(X);
		switcher.onFootController = OnFootController.onFootSingleton;
		p.SendMessage("OnTriggerEnter", Tagged("Player"));
		Tap(X);
		p.SendMessage("OnTriggerEnter", foot);
		p.SendMessage("OnTriggerExit", foot);
		Tap(X);
		Assert.True(p);
		Assert.Equal(0, Inventory.GetItemCount(ItemType.Anchor));
	}

	static PlayerController Boat()
	{
		var cam = Make<Camera>();
		cam.tag = "MainCamera";
		Make<JournalBoatController>();
		var player = Make<PlayerController>();
		player.transform.position = new Vector3(0, 0, 30);
		player.centerOfMass = player.transform;
		var cc = cam.gameObject.AddComponent<CameraController>();
		cc.boatFollowCameraPoint = cam.transform;
		cc.SetCameraState(CameraController.CameraState.ManualControl);
		return player;
	}

	[Fact]
	public void J16_ItemCollection_FliesToPlayer()
	{
		var player = Boat();
		var item = Make<ItemCollection>();
		var model = item.modelTransform = new GameObject().transform;
		model.parent = item.transform;
		item.textRenderer = Make<MeshRenderer>();
		item.textTransform = item.textRenderer.transform;
		Wait();
		Assert.True(ItemCollection.InSequence);
		Assert.Equal(new Vector3(0, 0, 4), item.transform.position);
		// 5.2 s runs past the whole sequence. By then the item and model are destroyed, the
		// camera's reference is cleared and the model sits on the player.
		Wait(5.2f);
		Assert.False(ItemCollection.InSequence || item || model);
		Assert.Null(CameraController.activeItemCollection);
		Assert.Equal(player.transform.position, model.position);
	}

	[Fact]
	public void J16_ItemSearch_PulseHoldsSailDown()
	{
		var player = Boat();
		var proj = Make<Projector>();
		var s = Make<ItemSearch>();
		s.projector = proj;
		s.projectorTransform = proj.transform;
		s.targetColor = Color.red;
		Wait();
		Tap(X);
		// Raising the sail mid-search is expected to be undone while the pulse runs. By 2.1 s the
		// pulse has ended with the projector fully transparent.
		player.sailUp = true;
		Wait(1f);
		Assert.True(ItemSearch.Searching && !player.sailUp);
		Assert.True(proj.material.color.a > 0.8f);
		Wait(1.1f);
		Assert.False(ItemSearch.Searching);
		Assert.Equal(0f, proj.material.color.a);
	}

	[Fact]
	public void J16_DynamiteAudioManager_PlaysNextClip()
	{
		Make<AudioManager>();
		var vo = Make<AudioSource>();
		vo.gameObject.AddComponent<VoiceOverFX>();
		Make<DynamiteAudioManager>().clipNames = new[] { "ItemRustle", "Item Jingle - Harp" };
		Wait();
		var d = DynamiteAudioManager.dynamiteAudioManagerSingleton;
		// Once the list runs out, another PlayNext is expected to leave the last clip on the
		// voice-over source.
		d.PlayNext();
		Assert.Equal("ItemRustle", vo.clip.name);
		d.PlayNext();
		d.PlayNext();
		Assert.Equal("Item Jingle - Harp", vo.clip.name);
		Assert.True(vo.isPlaying);
	}

	JournalPageManager Journal()
	{
		var j = Make<JournalPageManager>();
		j.jRef = j.gameObject.AddComponent<Animation>();
		j.jPages = pages;
		j.jEnds = end;
		j.jLStatic = Make<MeshRenderer>();
		j.jRStatic = Make<MeshRenderer>();
		j.jpSMR = Skin();
		j.jP1 = Skin();
		j.jP2 = Skin();
		j.pagesToDisable = new[] { new GameObject() };
		Wait();
		return j;
	}

	static SkinnedMeshRenderer Skin()
	{
		var r = Make<SkinnedMeshRenderer>();
		r.materials = new[] { new Material(), new Material() };
		return r;
	}

	static Texture[] Shown(JournalPageManager j) => j.pMats.Select(m => m.mainTexture).ToArray();

	[Fact]
	public void J17_Journal_BoatOpensPagesCloses()
	{
		var j = Journal();
		var boat = Make<JournalBoatController>();
		boat.journalPageManager = j;
		// The extra page objects stay inactive until the journal boat controller goes active.
		Assert.False(j.pagesToDisable[0].active);
		boat.Active = true;
		Assert.True(j.pagesToDisable[0].active);
		Assert.Same(pages[0], j.jRStatic.material.mainTexture);
		Assert.Equal(new[] { end, end, end, pages[0] }, Shown(j));
		// A flick holds the stick for one frame and centres it for another, so each flick counts
		// as one turn.
		System.Action<float> flick = x => { Host.SetAxis("LeftHorizontal_OSX", x); Wait(); Host.SetAxis("LeftHorizontal_OSX", 0); Wait(); };
		flick(1);
		Assert.Equal(new[] { end, pages[0], pages[1], pages[2] }, Shown(j));
		flick(-1);
		Assert.Equal(0, j.pIndex);
		// the stick stops at both ends: no blank sheets before the first page or past the last
		flick(-1);
		Assert.Equal(0, j.pIndex);
		// pIndex steps by 2 per turn: five flicks from 0 reach 6 and stop there, and one flick
		// back gives 4.
		for (int i = 0; i < 5; i++) flick(1);
		Assert.Equal(6, j.pIndex);
		flick(-1);
		Assert.Equal(4, j.pIndex);
		boat.Active = false;
		Assert.False(j.journalOpened);
	}

	[Fact]
	public void J17_JournalTest_ButtonsDriveJournal()
	{
		var j = Journal();
		Make<JournalTest>().aniRef = j;
		// Rows: 1 opens, 2 closes, 3 turns right, 4 turns left.
		System.Action<int> click = row => { Host.Click(200, 108 * row + 50); Wait(); };
		click(1);
		Assert.True(j.journalOpened);
		click(3);
		Assert.Equal(pages[2], Shown(j)[3]);
		click(4);
		Assert.Equal(0, j.pIndex);
		click(2);
		Assert.False(j.journalOpened);
	}

	[Fact]
	public void J17_JournalPopup_DrawsPageWhileLeftCtrlHeld()
	{
		var p = Make<JournalPopup>();
		p.page = new Texture2D(100, 50);
		Host.Press(KeyCode.LeftControl);
		Wait();
		var d = Host.Drawn.Single();
		Assert.Same(p.page, d.texture);
		// Within 1920 × 1080 the rect leaves 96 at each side and 108 above and below: 1920 − 2·96
		// = 1728 and 1080 − 2·108 = 864.
		Assert.Equal(new Rect(96, 108, 1728, 864), d.rect);
		Host.Release(KeyCode.LeftControl);
		Wait();
		Assert.Empty(Host.Drawn);
	}

	[Fact]
	public void JournalPages_EndsShowEndTexture_EvenPageRoundsUp()
	{
		var j = Journal();
		// At page 6 the moving sheet carries the spread before it and the end texture fills past
		// the last page. Turning right again leaves pages[5] and end sheets.
		j.OpenJournal(6);
		Assert.Equal(new[] { end, pages[0], pages[1], pages[2] }, j.movePageMats.Select(m => m.mainTexture));
		Assert.Equal(new[] { pages[3], pages[4], pages[5], end }, Shown(j));
		j.PageRight();
		Assert.Equal(new[] { pages[5], end, end, end }, Shown(j));
		j.CloseJournal();
		// From page 1, two left turns go back through the first spread to all end sheets.
		j.OpenJournal(1);
		j.PageLeft();
		Assert.Equal(new[] { end, end, end, pages[0] }, Shown(j));
		j.PageLeft();
		Assert.All(Shown(j), t => Assert.Same(end, t));
	}

	/// <summary>
	/// Each drawn box as texture name plus x, to tell the popups apart.
	/// </summary>
	static string[] Boxes() => Host.Drawn.Where(d => d.kind == "Box").Select(d => d.texture.name + d.rect.x).ToArray();

	[Fact]
	public void J18_Popups_TimedExpires_PersistentHidesShowsRemoves()
	{
		// The timed popup lasts 1 s and is gone by 1.3 s; the persistent one stays until hidden or
		// removed.
		PopupUtility.DisplayTimedPopup(new Rect(10, 20, 64, 64), "PressX", 1f);
		var p = PopupUtility.DisplayPersistentPopup(new Rect(100, 20, 64, 64), "PressA");
		Wait();
		Assert.Equal(new[] { "PressX10", "PressA100" }, Boxes());
		Wait(1.2f);
		Assert.Equal(new[] { "PressA100" }, Boxes());
		PersistentPopupObject.HidePopups();
		Wait();
		Assert.Empty(Boxes());
		PersistentPopupObject.ShowPopups();
		Wait();
		Assert.Single(Boxes());
		p.Remove();
		Wait(0.2f);
		Assert.Empty(Boxes());
		// The third argument is expected to become GUI.depth.
		PopupUtility.DisplayPersistentPopup(new Rect(0, 0, 64, 64), "PressA", 3);
		Wait();
		Assert.Equal(3, GUI.depth);
	}

	[Fact]
	public void TimedPopup_StepsTilesThenFrames()
	{
		var t = ScriptableObject.CreateInstance<AnimatedTexture>();
		t.animatedTexture = new[] { new Texture2D(64, 64) { name = "a" }, new Texture2D(64, 64) { name = "b" } };
		t.xTile = 2;
		// Two 64 px textures of two tiles each, shown at 4 tiles a second for 1 s. The second tile
		// shows as an x offset of −64.
		Make<TimedPopupObject>().DisplayTimedPopup(new Rect(0, 0, 64, 64), t, 1f, 0, 4f);
		// 4 tiles a second: the next tile after three 0.1 s frames, two tiles to a texture
		Assert.Equal(new[] { "a0", "a0", "a-64", "a-64", "a-64", "b0" }, Enumerable.Range(0, 6).Select(i => { Wait(); return Boxes().Single(); }));
		// After 1.2 s in all, the popup has expired.
		Wait(0.6f);
		Assert.Empty(Host.Drawn);
	}
}
