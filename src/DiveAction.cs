/*
 * Sinks the owner straight down at mDiveSpeed units per second while a damped spring pulls it
 * horizontally toward the player, and reports success once the sampled terrain height is at least
 * 33 above the owner. Start sets the goal to the player with no offset and points the looker 20
 * units along the owner's current forward.
 */
using UnityEngine;

public class DiveAction : Task
{
	private float mDiveSpeed;
	private float mFollowDistance;
	
	public DiveAction(Blackboard bb) : base(bb) 
	{
		mDiveSpeed = 20.0f;
	}
	
	public DiveAction(Blackboard bb, float diveSpeed) : base(bb) 
	{
		mDiveSpeed = diveSpeed;
	}
	
	public override void Start()
	{
		Debug.Log("DiveAction::Start");
		base.Start();
		mBlackboard.Animations.CrossFade("swim");
		mBlackboard.Goal = new Goal(mBlackboard.Player, Vector3.zero, mBlackboard.Player.rigidbody);		
		mBlackboard.Looker.goal = new Goal(mBlackboard.Owner.position + mBlackboard.Owner.forward * 20.0f);
	}
	
	public override void FixedUpdate()
	{
		float ySurface = Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position);
		if (ySurface < mBlackboard.Owner.position.y + 33.0f) {
			mBlackboard.Owner.position -= new Vector3(0.0f, mDiveSpeed * Time.deltaTime, 0.0f);
			Vector3 diff = mBlackboard.Goal.Position - mBlackboard.Player.forward * mFollowDistance - mBlackboard.Owner.position;
			diff.y = 0.0f;
			// A damped spring: for example, a 10-unit horizontal gap and a velocity of 3 give 20 −
			// 12 = 8, so higher speed brakes the pull.
			Vector3 followForce =  diff*2.0f - mBlackboard.Rigidbody.velocity*4.0f;
			mBlackboard.Rigidbody.AddForce(followForce);
		}
		else {
			mCurrentState = NodeState.Success;
		}


	}
}
