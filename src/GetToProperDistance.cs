/*
 * Moves the owner toward a point behind and below the player while keeping it near a piecewise
 * Bezier path. Start places the goal at followDistance behind the player's facing and Depth below
 * it, then turns pursuit on. Each physics step finds the closest path point, advancing the shared
 * PathSegment when the owner has passed the end of the current segment, and applies the pursuit
 * velocity, bent sideways when the path is far away. The task succeeds when the horizontal gap to
 * the goal is small enough, and End turns pursuit off.
 */
using UnityEngine;

// Task for getting closer to the player - it currently acts like a pursuit but with custom
// offsets.
public class GetToProperDistance : Task
{
	private float mFollowDistance;
	
	public GetToProperDistance(Blackboard bb) : base(bb) 
	{
		mFollowDistance = 46.0f;
	}
	
	public GetToProperDistance(Blackboard bb, float followDistance) : base(bb) 
	{
		mFollowDistance = followDistance;
	}
	
	public override void Start()
	{
		Debug.Log("GetToProperDistance::Start");
		base.Start();
		mBlackboard.Animations.CrossFade("swim");
		Debug.Log("Follow distance: "+mFollowDistance);
		// With the default distance of 46, the goal sits 46 units behind the player's facing and
		// Depth units below the player, and it follows the player's Transform as it moves.
		mBlackboard.Goal = new Goal(mBlackboard.Player, mBlackboard.Player.forward * -mFollowDistance + mBlackboard.Depth * (-Vector3.up), mBlackboard.Player.rigidbody);
		mBlackboard.Looker.goal = new Goal(mBlackboard.Owner.position + mBlackboard.Owner.forward * 5.0f);
		mBlackboard.SteeringBehavior.PursueOn();
		Debug.Log("Distance between actors: " + (
			new Vector2(mBlackboard.Player.position.x,mBlackboard.Player.position.z) - 
			new Vector2(mBlackboard.Owner.position.x, mBlackboard.Owner.position.z)
			).magnitude );
	}
	
	public override void FixedUpdate()
	{
		mBlackboard.Looker.goal = new Goal(mBlackboard.Owner.position + mBlackboard.Owner.forward);
		
		// Get closest point on curve
		float t = mBlackboard.BezierPath.ClosestPoint(mBlackboard.PathSegment, mBlackboard.Owner.position);
		// A closest-point parameter above 1 means the owner is past the end of this segment, so
		// the blackboard's shared segment index is advanced and the point is looked up again on
		// the next segment.
		if (t > 1.0f) {
			t = mBlackboard.BezierPath.ClosestPoint(++mBlackboard.PathSegment, mBlackboard.Owner.position);
		}
		Vector3 goal = mBlackboard.BezierPath.SamplePoint(mBlackboard.PathSegment, t);
		
		Debug.DrawLine(mBlackboard.Owner.transform.position, goal, Color.red);
		
		Vector3 relative = goal - mBlackboard.Owner.position;
		relative.y = 0.0f;
		relative.Normalize();
		
		goal.y = 0.0f;
		
		// The speed passed to the steering calculation is 1.75 times the player's current speed,
		// so the owner can close the gap on a moving player.
		Vector3 desiredVelocity = mBlackboard.SteeringBehavior.Calculate(mBlackboard.Player.rigidbody.velocity.magnitude * 1.75f);
		Vector3 myNoY = mBlackboard.Owner.position;
		myNoY.y = 0.0f;
		// This compares a squared distance, so the owner counts as off the path once the path
		// point is more than about 22.4 units away horizontally.
		if ((goal - myNoY).sqrMagnitude > 500.0f) {
			Debug.Log("Need to move toward center");
			// In Unity, Cross(up, forward) is the owner's horizontal right direction, so the sign
			// of the dot product tells which side of the owner the path point lies on. The
			// velocity is then bent half a unit toward that side and rescaled by its original
			// speed m.
			Vector3 crossV = Vector3.Cross(Vector3.up, mBlackboard.Owner.forward);
			float dot = Vector3.Dot(crossV, relative);
			if (dot > 0.0f) {
				Debug.Log("Turn left");
				float m = desiredVelocity.magnitude;
				desiredVelocity = (crossV * 0.5f + desiredVelocity.normalized) * m;
			}
			else {
				Debug.Log("Turn right");
				float m = desiredVelocity.magnitude;
				desiredVelocity = (-crossV * 0.5f + desiredVelocity.normalized) * m;
			}
		}
		
		// The force is the gap between the desired and the current velocity, so the body is pushed
		// toward the desired velocity rather than simply accelerated.
		mBlackboard.Rigidbody.AddForce(desiredVelocity - mBlackboard.Rigidbody.velocity);
		
		Debug.DrawRay(mBlackboard.Owner.position, desiredVelocity * 10.0f, Color.cyan);
		
		Vector3 diff = mBlackboard.Goal.Position - mBlackboard.Owner.position;
		diff.y = 0.0f;
		
		// This compares a squared distance with 2 × followDistance, which is not squared. With 46,
		// the limit is 92, so the task succeeds within about 9.6 units horizontally.
		if(diff.sqrMagnitude < mFollowDistance * 2.0f) {
			mCurrentState = NodeState.Success;
		}
	}
	
	public override void End()
	{
		base.End();
		mBlackboard.SteeringBehavior.PursueOff();
		Debug.Log("Distance between characters: " + (new Vector2(mBlackboard.Player.position.x,mBlackboard.Player.position.z) - new Vector2(mBlackboard.Owner.position.x, mBlackboard.Owner.position.z)).magnitude );
	}
}
