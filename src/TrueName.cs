/*
 * Records the object's name on its first Awake; CanChange then stays false, so later Awakes keep
 * it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
[ExecuteInEditMode()]
public class TrueName : MonoBehaviour
{
	public bool CanChange = true;
	public string OriginalName = string.Empty;

	public virtual void Awake()
	{
		if(CanChange)
		{
			OriginalName=name;
			CanChange=false;
		}
	}
}
