/*
 * Samples this object's local position and rotation at a fixed rate into preallocated arrays,
 * until the arrays fill or Return is pressed. On Return, the samples become seven animation curves
 * that go to the PhysicsToAnimationTool on Parent. The curves are keyed by CurrentRoot, which is
 * the parent's CurrentRoot plus this object's name. AnimationsDone limits baking to once per
 * object.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class PTAScript : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before Return is pressed, since MakeAnimations sends every curve to this
	/// object's PhysicsToAnimationTool.
	/// </summary>
	public Transform Parent;
	public Vector3[] Positions;
	public Quaternion[] Rotations;
	public float[] Times;
	public float FramesPerSecond;
	/// <summary>
	/// Truncated to int when sizing the arrays, so 99.9 gives 99 slots.
	/// </summary>
	public float MaximumNumberOfPoints;
	private bool AnimationsDone;
	private float NextTime;
	/// <summary>
	/// Next slot to write, and also the number of samples recorded so far.
	/// </summary>
	private int CurrentVectorPosition;
	private bool CanRender = true;
	/// <summary>
	/// Subtracted from sample times so the curves start near zero.
	/// </summary>
	private float InitialTime;
	public string CurrentRoot;
	
	public virtual void Awake()
	{
		InitialTime = Time.time;
	}
	
	public virtual void Start()
	{
		Positions = new Vector3[(int)MaximumNumberOfPoints];
		Rotations = new Quaternion[(int)MaximumNumberOfPoints];
		Times = new float[(int)MaximumNumberOfPoints];
		if(transform.parent != null)
		{
			Component Root = transform.parent.gameObject.GetComponent("PhysicsToAnimationTool");
			Component Tool = transform.parent.gameObject.GetComponent("PTAScript");
			if(Root || Tool)
			{
				string CurrentObjectRoot = null;
				if(Tool)
					CurrentObjectRoot = transform.parent.gameObject.GetComponent<PTAScript>().CurrentRoot;
				else if(Root)
					CurrentObjectRoot = transform.parent.gameObject.GetComponent<PhysicsToAnimationTool>().CurrentRoot;
				// For example, a parent root of "Arm" and a name of "Hand" give "Arm/Hand", while
				// an empty parent root gives just "Hand".
				if(CurrentObjectRoot==string.Empty)
					CurrentRoot = CurrentObjectRoot+name;
				else
					CurrentRoot = CurrentObjectRoot+"/"+name;
			}
			
		if(GetComponent<PTAScript>())
			GetComponent<PTAScript>().CurrentRoot=CurrentRoot;
	}
	
	
	}

	public virtual void Update()
	{
		// Return stops further sampling before baking.
		if(Input.GetKeyDown("return"))
		{
			CanRender=false;
			if(AnimationsDone==false)
				MakeAnimations(gameObject);
		}
	}
	
	public virtual void LateUpdate()
	{
		// NextTime starts at zero, so the first LateUpdate always samples.
		if(NextTime<Time.time)
		{	
			if(CanRender)
			{
			
			// At 30 frames per second the next sample comes about 0.033 s later; at zero the
			// interval is infinite and only one sample is taken.
			NextTime = Time.time + 1 / FramesPerSecond;
			Positions[CurrentVectorPosition] = transform.localPosition;
			Rotations[CurrentVectorPosition] = transform. localRotation;
			Times[CurrentVectorPosition] = (Time.time - InitialTime);
				// With 3 points, slots 0 to 2 are written, then the index reaches 3 and sampling
				// stops, so the count equals the array length.
				if(CurrentVectorPosition<MaximumNumberOfPoints-1)
					CurrentVectorPosition+=1;
				else
			{ CurrentVectorPosition+=1; CanRender = false; }
			}
		}
	}
	
	
	public virtual void MakeAnimations(GameObject CurrentObject)
	{
		AnimationClip TempAnimation = new AnimationClip();
		TempAnimation.name = CurrentObject.name;
		
		// One keyframe per recorded sample.
		Keyframe[] CurveX = new Keyframe[CurrentVectorPosition];
		Keyframe[] CurveY = new Keyframe[CurrentVectorPosition];
		Keyframe[] CurveZ = new Keyframe[CurrentVectorPosition];
		
		Keyframe[] QuaternionX = new Keyframe[CurrentVectorPosition];
		Keyframe[] QuaternionY = new Keyframe[CurrentVectorPosition];
		Keyframe[] QuaternionZ = new Keyframe[CurrentVectorPosition];
		Keyframe[] QuaternionW = new Keyframe[CurrentVectorPosition];

		
		for(int CurrentPosition = 0; CurrentPosition < CurrentVectorPosition ; CurrentPosition++)
		{
			CurveX[CurrentPosition] = new Keyframe(Times[CurrentPosition], Positions[CurrentPosition].x);
			CurveY[CurrentPosition] = new Keyframe(Times[CurrentPosition], Positions[CurrentPosition].y);
			CurveZ[CurrentPosition] = new Keyframe(Times[CurrentPosition], Positions[CurrentPosition].z);
			
			// Each quaternion component gets its own curve.
			QuaternionX[CurrentPosition] = new Keyframe(Times[CurrentPosition], Rotations[CurrentPosition].x);
			QuaternionY[CurrentPosition] = new Keyframe(Times[CurrentPosition], Rotations[CurrentPosition].y);
			QuaternionZ[CurrentPosition] = new Keyframe(Times[CurrentPosition], Rotations[CurrentPosition].z);
			QuaternionW[CurrentPosition] = new Keyframe(Times[CurrentPosition], Rotations[CurrentPosition].w);
			}
		AnimationCurve AnimationCurveXLocalPos = new AnimationCurve(CurveX);
		AnimationCurve AnimationCurveYLocalPos = new AnimationCurve(CurveY);
		AnimationCurve AnimationCurveZLocalPos = new AnimationCurve(CurveZ);
		
		AnimationCurve AnimationCurveXLocalQuat = new AnimationCurve(QuaternionX);
		AnimationCurve AnimationCurveYLocalQuat = new AnimationCurve(QuaternionY);
		AnimationCurve AnimationCurveZLocalQuat = new AnimationCurve(QuaternionZ);
		AnimationCurve AnimationCurveWLocalQuat = new AnimationCurve(QuaternionW);
		
		// Only interior keys are smoothed; with two or fewer samples the loop does not run.
		for(int i = 1; i < (CurrentVectorPosition-1); i++ )
		{
			AnimationCurveXLocalPos.SmoothTangents(i, 0);
			AnimationCurveYLocalPos.SmoothTangents(i, 0);
			AnimationCurveZLocalPos.SmoothTangents(i, 0);
			
			AnimationCurveXLocalQuat.SmoothTangents(i, 0);
			AnimationCurveYLocalQuat.SmoothTangents(i, 0);
			AnimationCurveZLocalQuat.SmoothTangents(i, 0);
			AnimationCurveWLocalQuat.SmoothTangents(i, 0);
		}
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localPosition.x", AnimationCurveXLocalPos);
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localPosition.y", AnimationCurveYLocalPos);
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localPosition.z", AnimationCurveZLocalPos);
		
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localRotation.x", AnimationCurveXLocalQuat);
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localRotation.y", AnimationCurveYLocalQuat);
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localRotation.z", AnimationCurveZLocalQuat);
		Parent.GetComponent<PhysicsToAnimationTool>().AddAnimation(CurrentRoot, "localRotation.w", AnimationCurveWLocalQuat);

		// Counts how many objects have delivered their curves.
		Parent.GetComponent<PhysicsToAnimationTool>().CurrentNumberObjects += 1;
		
		AnimationsDone = true;
	}
}
