/*
 * Charge at the player. Start speeds up the swim animation, plays a growl, aims the goal slightly
 * ahead of the player's motion, turns pursuit on and clears the blackboard Flag. Each physics step
 * ramps speed up by acceleration, steers along the pursuit direction while a vertical term holds
 * the owner near desiredWhaleY relative to the terrain, and scrubs the mouth animation on a fixed
 * schedule. The lunge ends when Flag is raised or lungeDuration has passed.
 */
using UnityEngine;

public class LungeAction : Task
{
	private Vector3 mEndPoint;
	private float elapsedTime;
	private float forwardSpeed;
	
	// Lunging-specific constants, provisional
	private float acceleration = 38.0f;
	private float maxSpeed = 38.0f;
	private float lungeDuration = 4.0f;
	
	// Set whale's target flying height here
	private float desiredWhaleY = -2.0f;
	
	public LungeAction(Blackboard bb) : base(bb) 
	{ 
		lungeDuration = 4.0f;
	}
	
	public LungeAction(Blackboard bb, float lungeDuration) : base(bb) 
	{ 
		this.lungeDuration = lungeDuration;
	}
	
	public override void Start()
	{
		base.Start();
		Debug.Log("LungeAction:Start");
		mBlackboard.Animations.CrossFade("swim");
		mBlackboard.Animations["swim"].speed = 1.5f;
		
		mBlackboard.Animations["mouth"].layer = 1; // Need to set explicit layer to not crossfade swim
		mBlackboard.Animations["mouth"].normalizedSpeed = 0.0f;
		mBlackboard.Animations["mouth"].wrapMode = WrapMode.Once;
		mBlackboard.Animations.CrossFade("mouth");
		
		AudioSource aSource = mBlackboard.Owner.GetComponent<AudioSource>();
		if (aSource != null) {
			aSource.PlayOneShot(mBlackboard.bashGrowl);
		}
		
		mBlackboard.Goal = new Goal(mBlackboard.Player, mBlackboard.Player.rigidbody.velocity.normalized * 10.0f, mBlackboard.Player.rigidbody);
		mBlackboard.Looker.goal = new Goal(mBlackboard.Player);
		mBlackboard.SteeringBehavior.PursueOn();
		
		// Calculate necessary forward speed - in this case, based on if Whale wants to keep momentum
		elapsedTime = 0.0f;
		// maxSpeed is a field raised with Max on every Start and never lowered, so it keeps its
		// largest value across reuses. For example, a player speed of 30 gives max(38, 42) = 42.
		maxSpeed = Mathf.Max(maxSpeed, mBlackboard.Player.rigidbody.velocity.magnitude * 1.4f);
		forwardSpeed = mBlackboard.Rigidbody.velocity.magnitude;
		// Clearing Flag here means only a raise that comes after Start can end this lunge early.
		mBlackboard.Flag = false;
	}
	
	public override void FixedUpdate()
	{
		// Flag is set by other code. It is consumed here, so it ends only this one lunge.
		if(mBlackboard.Flag) {
			mBlackboard.Flag = false;
			mCurrentState = NodeState.Success;
			return;
		}
		elapsedTime += Time.deltaTime;
		
		float t = elapsedTime / lungeDuration;
		
		// The mouth time follows elapsed / duration up to 0.5, holds at 0.5 until 0.85, then
		// continues as t − 0.35. With 4 s, the mouth stays half open from 2 s to 3.4 s, then goes
		// from 0.5 to 0.65 at 4 s.
		if(t >= 0.85f) {
			t = (t - 0.35f)/(1f);
		}
		else if(t >= 0.5f) {
			t = 0.5f;
		}
		
		mBlackboard.Animations["mouth"].normalizedTime = t;
		mBlackboard.Goal.offset = mBlackboard.Player.rigidbody.velocity.normalized * 5.0f;
		
		forwardSpeed += acceleration * Time.deltaTime;
		
		Vector3 desiredV = mBlackboard.SteeringBehavior.Calculate(maxSpeed);
		// The vertical part is 3 × the error from terrain height − 2. For example, terrain at 10
		// and owner at 5 give 3 × (−2 + 10 − 5) = 9 upward.
		desiredV.y = 3.0f * (desiredWhaleY + Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position) - mBlackboard.Owner.transform.position.y);
		// Normalizing makes the total speed forwardSpeed, so the height error only tilts the
		// direction.
		desiredV = desiredV.normalized * forwardSpeed;
		
		// Once forwardSpeed passes maxSpeed, the speed is capped. The vertical term is then
		// restored at full strength, so the magnitude can end slightly above maxSpeed.
		if (desiredV.sqrMagnitude > maxSpeed * maxSpeed)
		{
			// if y-clamp makes I move too fast, normalize and reclamp    
			desiredV = desiredV.normalized * maxSpeed;
			desiredV.y = 3.0f * (desiredWhaleY + Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position) - mBlackboard.Owner.transform.position.y);
		}
		
		mBlackboard.Rigidbody.AddForce(desiredV - mBlackboard.Rigidbody.velocity);
		
		if (elapsedTime > lungeDuration) {
			mCurrentState = NodeState.Success;
		}
	}
	
	public override void End()
	{
		mBlackboard.SteeringBehavior.PursueOff();
		base.End();
		mBlackboard.Animations["swim"].speed = 1.0f;
	}
}
