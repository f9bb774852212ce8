/*
 * Raises the owner at mSurfaceSpeed until it reaches the terrain height minus Depth, then reports
 * success. On every step, it also steers with seek toward the player along the Bezier path,
 * advancing the shared PathSegment when the owner passes a segment's end. If the path point is
 * beyond the leash, the velocity is bent toward its side.
 */
using UnityEngine;

public class SurfaceAction : Task
{
	private float mSurfaceSpeed;
	
	public SurfaceAction(Blackboard bb) : base(bb) 
	{
		mSurfaceSpeed = 25.0f;
	}
	
	public SurfaceAction(Blackboard bb, float surfaceSpeed) : base(bb) 
	{
		mSurfaceSpeed = surfaceSpeed;
	}
	
	public override void Start()
	{
		Debug.Log("SurfaceAction::Start");
		base.Start();
		mBlackboard.Animations.CrossFade("swim");
		mBlackboard.Goal = new Goal(mBlackboard.Player, Vector3.zero, mBlackboard.Player.rigidbody);
		mBlackboard.Looker.goal = new Goal(mBlackboard.Player);
		mBlackboard.SteeringBehavior.SeekOn();
	}
	
	public override void FixedUpdate()
	{
		
		// Surface animation
		float ySurface = Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position);
		// The target height is the terrain sample minus Depth. The owner climbs until it gets
		// there.
		if (ySurface - mBlackboard.Depth > mBlackboard.Owner.position.y) {
			mBlackboard.Owner.position += new Vector3(0.0f, mSurfaceSpeed * Time.deltaTime, 0.0f);
		}
		else {
			// Success is only recorded here, and the steering below still runs on this step.
			mCurrentState = NodeState.Success;
		}
		
		// Steer towards the player
		float t = mBlackboard.BezierPath.ClosestPoint(mBlackboard.PathSegment, mBlackboard.Owner.position);
		if (t > 1.0f) {
			// This changes the blackboard's shared segment index, which other tasks and
			// TrackingSegment also read and advance.
			t = mBlackboard.BezierPath.ClosestPoint(++mBlackboard.PathSegment, mBlackboard.Owner.position);
		}
		Vector3 goal = mBlackboard.BezierPath.SamplePoint(mBlackboard.PathSegment, t);
		goal.y = 0.0f;
		
		// The seek speed matches the player's current speed.
		Vector3 desiredVelocity = mBlackboard.SteeringBehavior.Calculate(mBlackboard.Player.rigidbody.velocity.magnitude);
		
		Vector3 noY = mBlackboard.Owner.position;
		noY.y = 0.0f;
		// LeashDistance is compared with a squared distance. For example, a value of 400 allows 20
		// units horizontally.
		if ((goal - noY).sqrMagnitude > mBlackboard.LeashDistance) {
			Vector3 crossV = Vector3.Cross(Vector3.up, mBlackboard.Owner.forward);
			Vector3 relative = (goal - mBlackboard.Owner.position).normalized;
			relative.y = 0.0f;
			float dot = Vector3.Dot(crossV, relative);

			float m = desiredVelocity.magnitude;
			// The blended vector is halved. For a perpendicular side vector, the result has
			// magnitude about 0.71 × m, so correcting toward the path also slows the owner.
			float fullCircle = 0.5f;
			if (dot > 0.0f) {
				desiredVelocity = (crossV + desiredVelocity.normalized) * m * fullCircle;
			}
			else {
				desiredVelocity = (-crossV + desiredVelocity.normalized) * m * fullCircle;
			}
		}
		
		mBlackboard.Rigidbody.AddForce(desiredVelocity - mBlackboard.Rigidbody.velocity);
	}
	
	public override void End()
	{
		base.End();
		mBlackboard.SteeringBehavior.SeekOff();
	}
}
