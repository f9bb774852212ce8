using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : EngineTest
{
	/// <summary>
	/// One 0.1 s frame by default.
	/// </summary>
	static void Wait(float seconds = 0.1f) => Host.Run(seconds, 0.1f);

	static GameObject[] Shots() => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "One shot audio").ToArray();

	[Fact]
	public void J19_AudioManager_PlaysClipsByName()
	{
		Make<AudioManager>();
		var a = Make<AudioSource>();
		var b = Make<AudioSource>();
		AudioManager.PlayClip(a, "ItemRustle");
		AudioManager.PlayClipOneShot(b, "Item Jingle - Harp");
		AudioManager.PlayClipAtPoint(new Vector3(1, 2, 3), "ItemRustle");
		Assert.Equal("ItemRustle", a.clip.name);
		Assert.True(a.isPlaying && b.isPlaying);
		Assert.Equal(new Vector3(1, 2, 3), Shots().Single().transform.position);
		Assert.Equal(0.5f, AudioManager.ClipLength("Item Jingle - Harp"), 3);
	}

	[Fact]
	public void AudioManager_UnknownClipWarns()
	{
		Make<AudioManager>();
		var a = Make<AudioSource>();
		// Console output is captured because each call is expected to write a warning line. The
		// finally block restores the real writer even if a call throws.
		var log = new System.IO.StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(log);
		try
		{
			AudioManager.PlayClip(a, "Nope");
			AudioManager.PlayClipOneShot(a, "Nope");
			AudioManager.PlayClipAtPoint(Vector3.zero, "Nope");
		}
		finally { System.Console.SetOut(console); }
		// All three calls must warn once each about the missing clip, and none may assign, play or
		// spawn anything.
		Assert.Equal(3, log.ToString().Split('\n').Count(l => l.StartsWith("Warning") && l.Contains("\"Nope\" not found")));
		Assert.Null(a.clip);
		Assert.False(a.isPlaying);
		Assert.Empty(Shots());
		Assert.Equal(0f, AudioManager.ClipLength("Nope"));
	}

	static AmbientEffectsMan Ambient()
	{
		Make<WindManager>().windDirection = new Vector3(1, 0, 0);
		var fx = Make<ParticleEmitter>();
		fx.gameObject.AddComponent<ParticleAnimator>();
		var m = Make<AmbientEffectsMan>();
		m.windDir = new Vector3(1, 0, 0);
		m.strRange = new Vector2(0, 20);
		m.strRandRange = new Vector2(1, 2);
		m.strTime = 1;
		m.audioGO = Make<AudioSource>().gameObject;
		// 100 samples at 100 Hz, a one-second clip.
		m.aTypes = new[] { AudioClip.Create("Wind", 100, 1, 100, false) };
		m.parentGO = new GameObject();
		m.pTypes = new[] { new AmbientEffectsMan.PESpawn { peGO = fx.gameObject, peRef = fx, paRef = fx.GetComponent<ParticleAnimator>(), vMult = Vector3.one, dirBase = 2, fMult = Vector3.one, fBase = Vector3.one, emMult = 1, emBase = new Vector2(3, 5), growMult = 1, growBase = 1 } };
		return m;
	}

	[Fact]
	public void J20_Ambient_WindDriftsParticlesAudioFollow()
	{
		var m = Ambient();
		m.pList.Add(m.pTypes[0]);
		// 600 frames of 0.1 s give the random walk a minute, and the strength must stay inside
		// strRange on every frame.
		for (int i = 0; i < 600; i++)
		{
			Wait();
			Assert.InRange(AmbientEffectsMan.windStr, 0f, 20f);
		}
		float s = AmbientEffectsMan.windStr;
		Assert.True(s > 4);
		var p = m.pList[0];
		// For a final strength s: velocity is dirBase × s along the wind and emission peaks at
		// emBase.y × s. There is one audio source per full 4 units plus one, so s = 9 gives 3.
		Assert.Equal(new Vector3(2 * s, 0, 0), p.peRef.localVelocity);
		Assert.Equal(new Vector3(s, 0, 0), p.paRef.force);
		Assert.Equal(5 * s, p.peRef.maxEmission, 3);
		Assert.Equal((int)(s / 4) + 1, m.aList.Count);
	}

	[Fact]
	public void J20_ParticleTest_ButtonsSpawnAndChangeWind()
	{
		var m = Ambient();
		// waitFlag and a 100 s strTime hold the wind at 3.95 until a button changes it.
		m.waitFlag = true;
		m.strTime = 100;
		AmbientEffectsMan.windStr = 3.95f;
		var t = Make<ParticleTest>();
		t.pRef = m;
		t.pos = new Vector3(5, 0, 0);
		t.toParent = new GameObject().transform;
		t.dir = Vector3.forward;
		// Buttons are rows 108 px high, clicked at their middle at x = 200.
		System.Action<int> click = row => { Host.Click(200, 108 * row + 50); Wait(); };
		click(2);
		click(3);
		Assert.Equal(new Vector3(5, 0, 0), m.pList[0].peGO.transform.position);
		Assert.Same(t.toParent, m.pList[1].peGO.transform.parent);
		// 2 × 3.95 = 7.9 along +x. At 3.95 the audio count is (int)(3.95 / 4) + 1 = 1.
		Assert.Equal(new Vector3(7.9f, 0, 0), m.pList[0].peRef.worldVelocity);
		Assert.Single(m.aList);
		click(5);
		Assert.Equal(2, m.aList.Count);
		// Row 1 raises the wind by 0.1 to 4.05. The second emitter, spawned along dir = forward,
		// then moves at 2 × 4.05 on z.
		click(1);
		Assert.Equal(new Vector3(0, 0, 2 * 4.05f), m.pList[1].peRef.localVelocity);
		// spawned copies carry the template's force and emission settings
		Assert.Equal(new Vector3(0, 0, 1), m.pList[1].paRef.force);
		Assert.Equal(5 * 4.05f, m.pList[1].peRef.maxEmission, 3);
	}

	[Fact]
	public void J21_BoatWhaleParticles_ByTerrainAndSpeed()
	{
		Make<Terrain>();
		var b = Make<BoatParticleManager>();
		b.playerRB = Make<Rigidbody>();
		b.playerRB.velocity = new Vector3(0, 0, 10);
		// Speed 10 against an average of 5 is a factor of 2: vBase up becomes (0, 2, 0) and
		// emission becomes 4 × 2 = 8. The whale's average of 4 gives 1 × 2.5 = 2.5.
		b.avgSpeed = 5;
		var stats = new BoatParticleManager.PEStats { vBase = Vector3.up, emBase = new Vector2(2, 4) };
		var e = new[] { Make<ParticleEmitter>(), Make<ParticleEmitter>(), Make<ParticleEmitter>() };
		b.watchedCol = e.Take(2).Select((p, i) => new BoatParticleManager.WatchedColliders { tCheck = p.transform, pE = p, pEStats = stats, pRange = 1, wType = (BoatParticleManager.WatchType)i }).ToArray();
		e[1].transform.position = new Vector3(0, 3, 0);
		var w = Make<WhaleParticleManager>();
		w.whaleRB = b.playerRB;
		w.avgSpeed = 4;
		w.watchedCol = new[] { new WhaleParticleManager.WatchedColliders { tCheck = e[0].transform, pE = e[2], pRange = 1, pEStats = new WhaleParticleManager.PEStats { emBase = Vector2.one } } };
		Wait();
		Assert.Equal(new Vector3(0, 2, 0), e[0].localVelocity);
		Assert.Equal(8f, e[1].maxEmission);
		Assert.Equal(2.5f, e[2].maxEmission);
		// Swapping the heights puts each checkpoint outside its watch type's band, turning all
		// three off. That includes the whale's emitter, which watches e[0].
		e[0].transform.position = e[1].transform.position;
		e[1].transform.position = Vector3.zero;
		Wait();
		Assert.False(e[0].emit || e[1].emit || e[2].emit);
	}

	[Fact]
	public void J21_DustStorm_AlternatesStormsAndLulls()
	{
		var e = Make<ParticleEmitter>();
		e.gameObject.AddComponent<DustStormManager>();
		// Cumulative times are 5, 10.2, 18 and 26.2 s: a lull, a storm still running at 18 s, then
		// another lull.
		Wait(5f);
		Assert.False(e.emit);
		Wait(5.2f);
		Assert.True(e.emit);
		Wait(7.8f);
		Assert.True(e.emit);
		Wait(8.2f);
		Assert.False(e.emit);
	}

	[Fact]
	public void J22_ToTerrainSurface_SnapsOnlyToTaggedTerrain()
	{
		var ground = Make<Terrain>();
		ground.transform.position = new Vector3(0, 2, 0);
		var snap = Make<ToTerrainSurface>();
		snap.toMove = snap.transform;
		snap.transform.position = new Vector3(3, 5, 4);
		snap.transform.rotation = Quaternion.Euler(30, 0, 0);
		Wait();
		Assert.Equal(new Vector3(3, 5, 4), snap.transform.position);
		// Only a terrain tagged Terrain counts. Once tagged, y drops to the terrain's 2 and the
		// object's up aligns with world up.
		ground.tag = "Terrain";
		Wait();
		Assert.Equal(new Vector3(3, 2, 4), snap.transform.position);
		Assert.Equal(Vector3.up, snap.transform.up);
	}

	[Fact]
	public void J22_RTToPNG_WritesPngOnI()
	{
		string path = Application.persistentDataPath + "/shot.png";
		// Deleting first keeps a file from an earlier run from passing the test.
		System.IO.File.Delete(path);
		var r = Make<RTToPNG>();
		r.targetTexture = new RenderTexture(4, 4, 0);
		r.imageName = "shot";
		Tap(KeyCode.I);
		byte[] png = System.IO.File.ReadAllBytes(path);
		// Byte 0 of the PNG signature is not ASCII, so bytes 1–15 are compared: the rest of the
		// signature, the IHDR chunk length and its type.
		Assert.Equal("PNG\r\n\u001a\n\0\0\0\rIHDR", System.Text.Encoding.ASCII.GetString(png, 1, 15));
	}

	[Fact]
	public void J22_AnimationVisualizer_DrawsPath()
	{
		var v = Make<AnimationVisualizer>();
		var clip = new AnimationClip { name = "Path" };
		// x runs from 0 to 2 over 1 s, so debugPosition 0.5 is expected to pose the object at x =
		// 1 without leaving the animation playing.
		clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 2)));
		v.animation.clip = clip;
		v.debugPosition = 0.5f;
		Wait();
		var lines = Host.DrawGizmos();
		Assert.True(lines.Count > 45 && lines.All(g => g.kind == "Line" && g.color == Color.green));
		Assert.Equal(Vector3.zero, lines[0].a);
		Assert.True(lines.Last().b.x > 1.99f);
		Assert.Equal(new Vector3(1, 0, 0), v.transform.position);
		Assert.False(v.animation.isPlaying);
	}
}
