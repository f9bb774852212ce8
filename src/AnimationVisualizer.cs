/*
 * Draws the path of the attached Animation's default clip as gizmos, either always or only while
 * selected, by sampling the clip at fixed times and reading where the transform lands. Each draw
 * saves the pose and clip time first and writes them back afterwards, so the object ends where it
 * was or at the debug pose.
 */
using UnityEngine;

[RequireComponent (typeof (Animation))]
public class AnimationVisualizer : MonoBehaviour {
	public bool useLines = true;
	public bool alwaysShowGizmos;

	public bool enablePositionDebug = true;
	public float debugPosition;
	public Color gizmoColor = Color.green;
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnDrawGizmos () {
		if(alwaysShowGizmos) {
			DrawAnimation();
		}
	}
	
	void OnDrawGizmosSelected () {
		if(!alwaysShowGizmos) {
			DrawAnimation();
		}
	}
	
	void DrawAnimation () {
		Gizmos.color = gizmoColor;

		Vector3 tempPos = transform.position;
		Quaternion tempRot = transform.rotation;
		float tempTime = animation[animation.clip.name].time;
		bool tempPlaying = animation.isPlaying;
		
		// Sampling only poses the object while the clip state is active, so a stopped animation is
		// started here and stopped and rewound after drawing.
		if (!tempPlaying) {
			animation.Play();
		}

		if (useLines) {
			animation[animation.clip.name].time = 0;
			animation.Sample();
			Vector3 lastPosition = transform.position;
			
			// Lines join poses 0.02 s apart, so a 2 s clip gives about 100 segments, ending at the
			// last sample below the clip length.
			for (float t = 0.02f; t < animation.clip.length; t += 0.02f) {
				animation[animation.clip.name].time = t;
				animation.Sample();
				
				Gizmos.DrawLine (lastPosition, transform.position);
				lastPosition = transform.position;
			}
		} else {
			for (float t = 0.0f; t < animation.clip.length; t += 0.1f) {
				animation[animation.clip.name].time = t;
				animation.Sample();
				
				Gizmos.DrawCube(transform.position, new Vector3(0.1f,0.1f,0.1f));
			}
		}

		// debugPosition is a fraction of the clip length; its pose replaces the saved one, so the
		// object is left at that point of the clip.
		if (enablePositionDebug) {
			animation[animation.clip.name].normalizedTime = debugPosition;
			animation.Sample();
			tempPos = transform.position;
			tempRot = transform.rotation;
		}
		
		if (!tempPlaying) {
			animation.Stop();
			animation.Rewind();
		}

		animation.transform.position = tempPos;
		animation.transform.rotation = tempRot;
		animation[animation.clip.name].time = tempTime;
	}
}
