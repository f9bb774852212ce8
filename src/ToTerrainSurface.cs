/*
 * Each frame, snaps toMove onto the terrain below it and tilts it to the surface normal.
 */
using UnityEngine;

public class ToTerrainSurface : MonoBehaviour {

	public Transform toMove;

	public RaycastHit hit;
	public LayerMask terrainLayer;

	void Start () {
	
	}

	void Update () {
		// Starting 10 units up lets the ray find terrain that has risen slightly above the object.
		if(Physics.Raycast(new Vector3(toMove.position.x,toMove.position.y+10,toMove.position.z),-Vector3.up,out hit,Mathf.Infinity,terrainLayer.value))
			if(hit.transform.tag=="Terrain"){
				toMove.position = hit.point;
				toMove.up = hit.normal;
			}
	}
}
