/*
 * Culls objects on layer 8 beyond 1000 units; a zero entry keeps the far clip plane.
 */
using UnityEngine;

public class LayerCullDistances : MonoBehaviour {
	void Start () {
		float[] distances = new float[32];
		distances[8] = 1000;
		camera.layerCullDistances = distances;
	}
}
