/*
 * Publishes the last awoken instance as onFootSingleton and caches its transform.
 */
using UnityEngine;

public class OnFootController : MonoBehaviour {
	public static OnFootController onFootSingleton;
	
	[System.NonSerialized]
	public Transform myTransform;
	
	void Awake () {
		onFootSingleton = this;
		myTransform = transform;
	}
}
