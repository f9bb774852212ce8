/*
 * Every frame, copies the wind direction set on this component into a static field.
 */
using UnityEngine;

public class WindManager : MonoBehaviour {
	public static Vector3 CurrentWindDirection = Vector3.zero;
	
	public Vector3 windDirection = Vector3.forward;
	
	void Update () {
		CurrentWindDirection = windDirection;
	}
}
