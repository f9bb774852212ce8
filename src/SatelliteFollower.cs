/*
 * Each frame after other movement, copies followPoint's world position and rotation onto this
 * object.
 */
using UnityEngine;

public class SatelliteFollower : MonoBehaviour {
	public Transform followPoint;
	
	Transform myTransform;
	
	public bool matchPosition = true;
	public bool matchRotation = true;
	
	void  Start () {
		myTransform = transform;
	}
	
	/// <summary>
	/// LateUpdate runs after every Update, so the target's movement this frame is already applied.
	/// </summary>
	void  LateUpdate (){
		if(matchPosition){myTransform.position = followPoint.position;}
		if(matchRotation){myTransform.rotation = followPoint.rotation;}	
	}
}
