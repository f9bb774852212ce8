/*
 * When a joint breaks, colours the first renderer on this object or its children red.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class SampleJavaBreak : MonoBehaviour
{
	public virtual void Update()
	{
	}
	

	public virtual void OnJointBreak()
	{
		(transform.GetComponentInChildren(typeof(Renderer)) as Renderer).material.color = Color.red;
	}
}
