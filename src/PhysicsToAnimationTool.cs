/*
 * Builds an AnimationClip named after this object. At Start it adds a PTAScript to every
 * descendant, passing this transform as Parent along with the frame rate and point limit, and
 * counts them. AddAnimation writes Transform curves into the clip. Once CurrentNumberObjects
 * reaches that count, Update attaches the clip as the default of an Animation component, adding
 * one if needed, and does so only once.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class PhysicsToAnimationTool : MonoBehaviour
{
	public float FramesPerSecond;
	public float MaximumNumberOfPoints;
	public string CurrentRoot = "";
	public int CurrentNumberObjects;
	private AnimationClip TempAnimation;
	private int NumberOfObjects;
	private bool AnimationDone;
	
	public virtual void Start()
	{
		TempAnimation = new AnimationClip();
		TempAnimation.name = name;
		NumberOfObjects = AddScripts(transform);
	}
	
	public virtual int AddScripts(Transform CurrentParent)
	{
		int Count = 0;
		foreach(Transform Child in CurrentParent)
		{
			PTAScript Script = Child.gameObject.AddComponent<PTAScript>();
			Script.Parent = transform;
			Script.FramesPerSecond = FramesPerSecond;
			Script.MaximumNumberOfPoints = MaximumNumberOfPoints;
			// Counts the whole subtree: a child with two children of its own adds 3.
			Count += 1 + AddScripts(Child);
		}
		return Count;
	}
	
	public virtual void AddAnimation(string CurrentPath, string Property, AnimationCurve Curve)
	{
		TempAnimation.SetCurve(CurrentPath, typeof(Transform), Property, Curve);
	}
	
	public virtual void Update()
	{
		if(AnimationDone==false && CurrentNumberObjects>=NumberOfObjects)
		{
			if(GetComponent<Animation>()==null)
				gameObject.AddComponent<Animation>();
			animation.AddClip(TempAnimation, TempAnimation.name);
			animation.clip = TempAnimation;
			AnimationDone = true;
		}
	}
}
