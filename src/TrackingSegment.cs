/*
 * Advances the blackboard's PathSegment each physics step once the whale's rigidbody has reached
 * the end of the current Bezier segment, meaning its closest-point parameter is at least 1. The
 * blackboard and path are found in Start, and if either is missing, FixedUpdate retries one lookup
 * per step before tracking resumes.
 */
using UnityEngine;

public class TrackingSegment : MonoBehaviour
{
	private Blackboard mBlackboard;
	private PiecewiseBezier bezierTerrain;
	
	void Start()
	{
		// If no object has the tag, the chained GetComponent call throws, leaving the field null.
		// FixedUpdate then retries the lookup.
		mBlackboard = GameObject.FindGameObjectWithTag("Whale").GetComponent<CreateBehaviorTree>().Blackboard;
		bezierTerrain = GameObject.FindGameObjectWithTag("Bezier").GetComponent<PiecewiseBezier>();
	}
	
	void FixedUpdate() {
		if (mBlackboard == null) {
			GameObject whale = GameObject.FindGameObjectWithTag("Whale");
			if (whale != null)
				mBlackboard = whale.GetComponent<CreateBehaviorTree>().Blackboard;
			if (mBlackboard == null) {
				Debug.Log("You need to tag the whale, or put one in the scene. Thank you.");
			}
		}
		else if(bezierTerrain == null) {
			if (Terrain.activeTerrain != null)
				bezierTerrain = Terrain.activeTerrain.GetComponent<PiecewiseBezier>();
			if (bezierTerrain == null) {
				Debug.Log("Please tag the terrain with \"Bezier\", or put terrain in the scene, thank you!");
			}
		}
		else {
			float c = (bezierTerrain.ClosestPoint(mBlackboard.PathSegment, mBlackboard.Rigidbody.position));
			if(c >= 1f) {
				// Path tasks can also advance this index, so both may move it forward.
				mBlackboard.PathSegment++;
			}
		}
	}
	
	public Blackboard Blackboard { get { return mBlackboard; } }
	public PiecewiseBezier BezierTerrain { get { return bezierTerrain; } }
}
