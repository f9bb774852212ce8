/*
 * Sums the behaviours that are switched on into one desired velocity, capped at a maximum speed.
 * The goal and rigidbody come from a MovingEntity when one was given, otherwise from a Blackboard,
 * which also receives each result in DesiredVelocity. Seek heads straight for the goal, pursue
 * aims ahead of a moving goal, and wander turns a random heading by up to five degrees per call.
 */
using UnityEngine;

// Desired velocities on the ground plane: the callers drive height themselves
public class SteeringBehaviors
{
	private MovingEntity mEntity;
	private Blackboard mBlackboard;
	
	private bool mSeek;
	private bool mPursue;
	private bool mWander;
	private float mWanderAngle;
	private float mWanderJitter = 5.0f;
	
	public SteeringBehaviors(MovingEntity entity)
	{
		mEntity = entity;
	}
	
	public SteeringBehaviors(Blackboard bb)
	{
		mBlackboard = bb;
	}
	
	public bool SeekCheck { get { return mSeek; } }
	public bool FleeCheck { get { return false; } }
	public bool WanderCheck { get { return mWander; } }
	public bool PursueCheck { get { return mPursue; } }
	
	public void SeekOn() { mSeek = true; }
	public void SeekOff() { mSeek = false; }
	public void PursueOn() { mPursue = true; }
	public void PursueOff() { mPursue = false; }
	
	public void WanderOn()
	{
		mWander = true;
		mWanderAngle = Random.Range(0.0f, 360.0f);
	}
	
	public void WanderOff() { mWander = false; }
	
	private Goal CurrentGoal { get { return mEntity != null ? mEntity.goal : mBlackboard.Goal; } }
	private Rigidbody Body { get { return mEntity != null ? mEntity.Mover : mBlackboard.Rigidbody; } }
	
	public Vector3 Calculate()
	{
		// With no entity the cap is the body's current speed, so a body at rest gets a zero
		// desired velocity from every behaviour.
		return Calculate(mEntity != null ? mEntity.speed : Body.velocity.magnitude);
	}
	
	public Vector3 Calculate(float maxSpeed)
	{
		Vector3 position = Body.position;
		Vector3 desiredVelocity = Vector3.zero;
		
		if (mSeek) {
			desiredVelocity += Seek(position, CurrentGoal.Position, maxSpeed);
		}
		if (mPursue) {
			// Aim where the goal will be by the time we get there
			Goal goal = CurrentGoal;
			Vector3 target = goal.Position;
			if (goal.rigidbody != null && maxSpeed > 0.0f) {
				// Lead time is distance over speed: a goal 30 away with a cap of 10 and moving at
				// 4 shifts the target 12 along its motion.
				target += goal.rigidbody.velocity * ((target - position).magnitude / maxSpeed);
			}
			desiredVelocity += Seek(position, target, maxSpeed);
		}
		if (mWander) {
			mWanderAngle += Random.Range(-mWanderJitter, mWanderJitter);
			desiredVelocity += Quaternion.Euler(0.0f, mWanderAngle, 0.0f) * Vector3.forward * maxSpeed;
		}
		
		// Behaviours add up and are then cut back: seek and wander both at 10 in the same
		// direction give 20, scaled down to 10.
		if (desiredVelocity.sqrMagnitude > maxSpeed * maxSpeed) {
			desiredVelocity = desiredVelocity.normalized * maxSpeed;
		}
		if (mBlackboard != null) {
			mBlackboard.DesiredVelocity = desiredVelocity;
		}
		return desiredVelocity;
	}
	
	private Vector3 Seek(Vector3 position, Vector3 target, float maxSpeed)
	{
		Vector3 toTarget = target - position;
		toTarget.y = 0.0f;
		// Directly above or at the target, the flattened vector is about zero, and normalized
		// gives zero, so Seek adds nothing.
		return toTarget.normalized * maxSpeed;
	}
}
