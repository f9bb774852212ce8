/*
 * Tests the whale behaviour tree against a Bezier path, segment tracking, the jump and surface
 * tasks, Looker turning, the path's sampling and closest-point maths, and the state stack behind
 * MovingEntity. Path builds straight segments along x, and Whale places a whale below the path's
 * start with a player 60 units ahead moving at 10 units per second. Some tests run the tree
 * through frames; others disable it and drive single tasks from its Blackboard.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WhaleAndPathTests : EngineTest
{
	static PiecewiseBezier Path(params float[] xs)
	{
		PiecewiseBezier path = Make<PiecewiseBezier>("Path");
		path.tag = "Bezier";
		path.bezierPoints = new PiecewiseBezier.BezierCurve[xs.Length - 1];
		for (int i = 0; i < xs.Length - 1; i++)
		{
			// With the controls placed a third of the way in from each end, each segment is a
			// straight line traced at even speed, so parameter t maps to x = a + t(b - a). For
			// example, Path(0, 30) at t = 0.4 gives x = 12.
			float a = xs[i], b = xs[i + 1], d = (b - a) / 3f;
			path.bezierPoints[i] = new PiecewiseBezier.BezierCurve { startPoint = new Vector3(a, 0f, 0f), startControl = new Vector3(a + d, 0f, 0f), endControl = new Vector3(b - d, 0f, 0f), endPoint = new Vector3(b, 0f, 0f) };
		}
		return path;
	}

	static CreateBehaviorTree Whale(PiecewiseBezier path, float x)
	{
		Make<Terrain>("Terrain");
		Rigidbody player = Make<Rigidbody>("Player");
		player.transform.position = new Vector3(x + 60f, 0f, 0f);
		player.transform.forward = player.velocity = new Vector3(10f, 0f, 0f);
		GameObject whale = new GameObject("Whale") { tag = "Whale" };
		whale.transform.position = new Vector3(x, -10f, 0f);
		whale.transform.forward = Vector3.right;
		whale.AddComponent<Rigidbody>();
		whale.AddComponent<AudioSource>();
		whale.AddComponent<Looker>();
		Animation anim = whale.AddComponent<Animation>();
		// The clip names are the ones the whale's tasks play. Each clip is a flat one-second curve
		// so that playing it changes nothing visible.
		foreach (string n in new[] { "swim", "mouth", "gameJumpStart", "gameJumpEnd" })
		{
			AnimationClip clip = new AnimationClip { name = n };
			clip.SetCurve("", typeof(Transform), "localScale.x", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)));
			anim.AddClip(clip, n);
		}
		CreateBehaviorTree tree = whale.AddComponent<CreateBehaviorTree>();
		tree.player = player.transform;
		tree.path = path;
		// A single tracker object in the scene, which the segment test relies on.
		Make<TrackingSegment>("Tracker");
		return tree;
	}

	[Fact]
	public void J23_Whale_FollowsPlayerAlongPathThenSelfDestructsAndSaves()
	{
		CreateBehaviorTree tree = Whale(Path(0f, 150f), 0f);
		Host.Run(5f, 0.02f);
		Assert.True(tree.transform.position.x > 30f);
		Assert.False(SaveManager.CheckWhaleCompleted());
		Host.Run(25f, 0.02f);
		// The test expects the whale to destroy itself and record completion within about 30
		// seconds.
		Assert.False(tree);
		Assert.True(SaveManager.CheckWhaleCompleted());
	}

	[Fact]
	public void TrackingSegment_AdvancesOnlyPastSegmentEnd()
	{
		CreateBehaviorTree tree = Whale(Path(0f, 300f, 600f), 310f);
		Host.Run(0.1f, 0.02f);
		// On a path with segments 0–300 and 300–600, a whale at x = 310 is past the end of the
		// first segment, so the tracked segment becomes 1.
		Assert.Equal(1, tree.Blackboard.PathSegment);
	}

	[Fact]
	public void WhaleTasks_SurfaceKeepsOnPathAndJumpsRiseEachRun()
	{
		CreateBehaviorTree tree = Whale(Path(0f, 300f), 0f);
		tree.leashDistance = 50f;
		Host.Frame(0.02f);
		// The tree runs for one frame to fill the Blackboard and is then disabled, so only the
		// tasks driven by hand below move the whale.
		tree.enabled = false;
		Blackboard bb = tree.Blackboard;
		SurfaceAction surface = new SurfaceAction(bb);
		surface.Start();
		for (int i = 0; i < 10; i++) { surface.FixedUpdate(); Host.Frame(0.02f); }
		// the whale below the path is on it, not past the leash
		Assert.Equal(0f, bb.Rigidbody.velocity.z, 3);
		foreach (Task jump in new Task[] { new SmallJump(bb), new JumpAction(bb) })
			for (int run = 0; run < 2; run++)
			{
				jump.Start();
				float y = bb.Owner.position.y;
				jump.FixedUpdate();
				Assert.True(bb.Owner.position.y > y);
				// Each task runs to completion, capped at 2000 steps, so the second run checks
				// that Start resets it and the first step rises again.
				for (int i = 0; i < 2000 && jump.CurrentState == NodeState.Running; i++) jump.FixedUpdate();
			}
	}

	[Fact]
	public void Looker_TurnsTowardGoalByMaxDegreesPerFrame()
	{
		Looker looker = Make<Looker>("Looker");
		looker.goal = new Goal(new Vector3(100f, 20f, 0f));
		Host.Frame(0.02f);
		// After one 0.02-second frame the forward vector has turned exactly 2 degrees toward the
		// goal.
		Assert.Equal(2f, Vector3.Angle(Vector3.forward, looker.transform.forward), 2);
		Host.Run(1f, 0.02f);
		// The goal is 20 units up, yet the forward vector ends exactly along +x, so only the
		// horizontal direction is followed. The 90-degree turn fits within 50 frames of 2 degrees.
		Assert.Equal(0f, Vector3.Angle(Vector3.right, looker.transform.forward), 2);
	}

	[Fact]
	public void J24_Bezier_SamplesPointDerivativeAndClosestPoint()
	{
		PiecewiseBezier path = Make<PiecewiseBezier>("Path");
		path.transform.position = new Vector3(0f, 5f, 0f);
		path.bezierPoints = new[] { new PiecewiseBezier.BezierCurve { startControl = new Vector3(0f, 0f, 30f), endControl = new Vector3(30f, 0f, 30f), endPoint = new Vector3(30f, 0f, 0f) } };
		// With the start at the origin and t = 0.5, the cubic weights are 1/8, 3/8, 3/8 and 1/8,
		// which give x = 15 and z = 22.5; the transform adds its y of 5.
		Assert.Equal(new Vector3(15f, 5f, 22.5f), path.SamplePoint(0, 0.5f));
		// Three times the weighted control differences at t = 0.5 gives (45, 0, 0). At t = 0 it is
		// 3 × (startControl - startPoint) = (0, 0, 90), with no transform offset.
		Assert.Equal(new Vector3(45f, 0f, 0f), path.SampleDerivative(0, 0.5f));
		Assert.Equal(new Vector3(0f, 0f, 90f), path.SampleDerivative(0, 0f));
		Assert.Equal(0.5f, path.ClosestPoint(0, new Vector3(15f, 9f, 40f)), 3);
	}

	[Fact]
	public void Bezier_ClosestPointClampsToEndsAndIgnoresOutOfRangeSegments()
	{
		PiecewiseBezier path = Path(0f, 30f);
		Assert.Equal(0f, path.ClosestPoint(0, new Vector3(-5f, 0f, 3f)));
		Assert.Equal(1f, path.ClosestPoint(0, new Vector3(40f, 0f, -2f)));
		Assert.Equal(0.4f, path.ClosestPoint(0, new Vector3(12f, 7f, 4f)), 3);
		// Segment indexes outside the array return 0, and sampling such an index gives the zero
		// vector.
		Assert.Equal(0f, path.ClosestPoint(1, new Vector3(12f, 0f, 0f)));
		Assert.Equal(0f, path.ClosestPoint(-1, new Vector3(12f, 0f, 0f)));
		Assert.Equal(Vector3.zero, path.SamplePoint(1, 0.5f));
		// heights are left out of the distance, as from the query point
		path.bezierPoints[0].startControl.y = 10f;
		path.bezierPoints[0].endControl.y = 20f;
		path.bezierPoints[0].endPoint.y = 30f;
		Assert.Equal(0.4f, path.ClosestPoint(0, new Vector3(12f, 7f, 4f)), 3);
	}

	/// <summary>
	/// A stack state whose validity the test sets directly and which counts how many times it is
	/// entered.
	/// </summary>
	class Probe : NPCState
	{
		public Validity validity;
		public int entered;
		public override void Enter() { entered++; }
		public override Validity CheckValidity() { return validity; }
	}

	[Fact]
	public void J25_MovingEntity_MovesToGoalThenPopsBackToWandering()
	{
		Rigidbody body = Make<Rigidbody>("Npc");
		body.transform.position = new Vector3(10f, 0f, 0f);
		MovingEntity npc = body.gameObject.AddComponent<MovingEntity>();
		npc.speed = 5f;
		body.gameObject.AddComponent<Looker>().goal = npc.goal;
		Host.Frame(0.02f);
		npc.PushState(new WanderState());
		npc.PushState(new MoveToGoal());
		Host.Frame(0.02f);
		Assert.IsType<MoveToGoal>(npc.currentState);
		Assert.True(npc.Looker.enabled);
		for (int i = 0; i < 500 && npc.currentState is MoveToGoal; i++) Host.Frame(0.02f);
		Assert.IsType<WanderState>(npc.currentState);
		Assert.False(npc.Looker.enabled);
		Assert.True(body.transform.position.magnitude < 1f);
		Assert.Equal(Vector3.zero, body.velocity);
	}

	[Fact]
	public void MovingEntity_StateStackValidity()
	{
		MovingEntity npc = Make<MovingEntity>("Npc");
		Probe a = new Probe(), b = new Probe(), c = new Probe();
		npc.PushState(a);
		npc.PushState(b);
		npc.PushState(c);
		npc.ChangeState(new Probe());
		npc.PopState();
		Host.Frame(0.02f);
		// ChangeState replaces c with a new probe and PopState removes that probe, so b is left on
		// top.
		Assert.Same(b, npc.currentState);
		npc.PushState(c);
		b.validity = GeneralState.Validity.ChildrenInvalid;
		Host.Frame(0.02f);
		Assert.Same(b, npc.currentState);
		// the state left on top is entered again, as by PopState
		Assert.Equal(3, b.entered);
		npc.PushState(c);
		b.validity = GeneralState.Validity.Invalid;
		Host.Frame(0.02f);
		Assert.Same(a, npc.currentState);
		// Invalid on b removes b and everything above it. a has been entered twice: once when
		// pushed and once when it was uncovered.
		Assert.Equal(2, a.entered);
	}
}
