/*
 * Renames every direct child of this object, either to its recorded original name plus a random
 * suffix or back to that name. Each child gets a copy of this component, which repeats the work
 * one level down, and every copy removes itself when done.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
[ExecuteInEditMode()]
public class PTAExtraTool : MonoBehaviour
{
	public bool ChangeNames;
	public bool ChangeBack;
	
	public virtual void Start()
	{
		if(ChangeNames || ChangeBack)
			ChangeNamesOfObject();
		else
		{
			DestroyImmediate(this);
		}
	}
	

	
	public virtual void ChangeNamesOfObject()
	{
		foreach(Transform Parent in transform)
		{
			if(ChangeBack==false)
				Parent.gameObject.AddComponent<PTAExtraTool>().ChangeNames=true;
		
		// The name must be recorded before the rename below, or the suffixed name would be stored
		// as the original.
		if(Parent.gameObject.GetComponent<TrueName>()==null)
			{Parent.gameObject.AddComponent<TrueName>();}
		if(ChangeBack==false){
			Parent.name=(Parent.gameObject.GetComponent<TrueName>().OriginalName)+"("+UnityEngine.Random.Range(0f, 10f)+")";
		}
		else
		{
			Parent.gameObject.AddComponent<PTAExtraTool>().ChangeBack=true;
			Parent.name=Parent.gameObject.GetComponent<TrueName>().OriginalName;
		}
		}
		DestroyImmediate(this);
		
	}
}
