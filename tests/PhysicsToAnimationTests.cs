/*
 * Records a physics-driven child into an animation clip and checks the result, then tests the path
 * names and temporary renaming that the recording tools use, plus a joint-break handler that
 * recolours a child. RecordOneSecond sets up the recorder with a child moving at one unit per
 * second in x, steps the host for one second in 0.1-second frames, then presses Return, and each
 * test reads the clip from the root's Animation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsToAnimationTests : EngineTest
{
	static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	static Animation RecordOneSecond(float maxPoints, out Transform child)
	{
		// The recorder stores points at its own rate, and the point cap limits how many it keeps;
		// both are set before any frame runs.
		PhysicsToAnimationTool tool = Make<PhysicsToAnimationTool>("Root");
		tool.FramesPerSecond = 20f;
		tool.MaximumNumberOfPoints = maxPoints;
		child = Child(tool.transform, "Child");
		child.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(1f, 0f, 0f);
		// Ten frames of 0.1 seconds each. The child moves 0.1 units in x per frame.
		Host.Run(1f, 0.1f);
		// Return ends the recording, and after it the root's Animation holds the recorded clip.
		Tap(KeyCode.Return, 0.1f);
		return tool.animation;
	}

	[Fact]
	public void J01_PhysicsToAnimation_BakesRecordedMotionIntoRootClip()
	{
		Transform child;
		Animation anim = RecordOneSecond(50f, out child);
		Assert.NotNull(anim.clip);
		child.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// The child is stopped and reset, so the sampled clip is the only thing that can move it.
		child.localPosition = Vector3.zero;
		anim.Play();
		anim["Root"].time = 0.45f;
		anim.Sample();
		// recording starts 0.1 s in, when the child is already at x = 0.1
		Assert.Equal(0.55f, child.localPosition.x, 3);
		// the first stretch runs from the first recorded point, not from unused keys at time 0
		anim["Root"].time = 0.05f;
		anim.Sample();
		Assert.InRange(child.localPosition.x, 0.12f, 0.16f);
	}

	[Fact]
	public void PTAScript_StopsRecordingAtMaximumNumberOfPoints()
	{
		Transform child;
		// 5 points 0.1 s apart, the first at 0
		Assert.Equal(0.4f, RecordOneSecond(5f, out child).clip.length, 3);
	}

	[Fact]
	public void PTAScript_GrandchildPathIncludesItsParent()
	{
		PhysicsToAnimationTool tool = Make<PhysicsToAnimationTool>("Root");
		tool.MaximumNumberOfPoints = 4f;
		Transform b = Child(Child(tool.transform, "A"), "B");
		Host.Frame(0.1f);
		// The recorded path runs from the root down to the child, so a grandchild's path includes
		// its parent's name.
		Assert.Equal("A/B", b.GetComponent<PTAScript>().CurrentRoot);
	}

	[Fact]
	public void J02_PTAExtraTool_RenamesChildrenAndRestoresFirstNames()
	{
		Transform root = new GameObject("Root").transform;
		Transform mast = Child(root, "Mast"), rope = Child(mast, "Rope");
		for (int i = 0; i < 2; i++)
		{
			root.gameObject.AddComponent<PTAExtraTool>().ChangeNames = true;
			// Each pass renames the hierarchy and then removes its own component, as the null
			// check below shows.
			Host.Frame(0.02f);
		}
		Assert.Matches(@"^Mast\(\d.*\)$", mast.name);
		Assert.StartsWith("Rope(", rope.name);
		Assert.Null(root.GetComponent<PTAExtraTool>());
		root.gameObject.AddComponent<PTAExtraTool>().ChangeBack = true;
		// After two rename passes, ChangeBack still restores the names from before the first pass.
		Host.Frame(0.02f);
		Assert.Equal("Mast", mast.name);
		Assert.Equal("Rope", rope.name);
	}

	[Fact]
	public void J03_SampleJavaBreak_TurnsChildRendererRed()
	{
		SampleJavaBreak joint = Make<SampleJavaBreak>("Joint");
		MeshRenderer r = Child(joint.transform, "Mesh").gameObject.AddComponent<MeshRenderer>();
		// Sends the joint-break message with a break force of 120, as the engine would.
		joint.SendMessage("OnJointBreak", 120f);
		Assert.Equal(Color.red, r.material.color);
	}
}
