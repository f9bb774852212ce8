/*
 * Scripted leap along the path's tangent. Start freezes the jump and mouth animations, points the
 * jump along the spline derivative, chooses a forward speed from the distance to the player, and
 * estimates the total airtime to drive the animation. Each physics step integrates vertical motion
 * by hand: the owner rises under gravity −6 until it is jumpHeight above the terrain, then falls
 * under −31. The task succeeds once the owner is more than 30 units below the terrain sample, with
 * a horizontal push applied on every step.
 */
using UnityEngine;

public class JumpAction : Task
{
	private Vector3 mEndPoint;
	private Vector3 jumpDirection;
	private bool heightReached;
	private Vector3 forwardVelocity;
	private float forwardSpeed;
	private float jumpSpeed = 34f;
	private float jumpHeight = 21f;
	private float gravity = -6f;
	private float extraGravity = -25f;
	private float elapsedTime;
	private float totalTime;
	private float endDepth = -30f;
	
	public JumpAction(Blackboard bb) : base(bb) {}
	
	public override void Start()
	{
		Debug.Log("JumpAction::Start");
		base.Start();
		
		mBlackboard.Animations.CrossFade("gameJumpStart");
		// Setting normalizedSpeed to 0 stops the clip from playing on its own, and FixedUpdate
		// scrubs it through normalizedTime = elapsedTime / totalTime.
		mBlackboard.Animations["gameJumpStart"].normalizedSpeed = 0.0f;
		mBlackboard.Animations.wrapMode = WrapMode.ClampForever;
		
		mBlackboard.Animations["mouth"].layer = 1; // Need to set explicit layer to not crossfade gameJumpStart
		mBlackboard.Animations["mouth"].wrapMode = WrapMode.Loop;
		mBlackboard.Animations.CrossFade("mouth");
		mBlackboard.Animations["mouth"].normalizedSpeed = 0.0f;
		
		AudioSource aSource = mBlackboard.Owner.GetComponent<AudioSource>();
		if (aSource != null) {
			aSource.PlayOneShot(mBlackboard.jumpGrowl);
		}
		
		// Get jump direction from tracking spline
		float t = mBlackboard.BezierPath.ClosestPoint(mBlackboard.PathSegment, mBlackboard.Owner.position);
		jumpDirection = mBlackboard.BezierPath.SampleDerivative(mBlackboard.PathSegment, t);
		jumpDirection.Normalize();
		// The goal is the owner itself, offset by one unit along the jump direction.
		mBlackboard.Goal = new Goal(mBlackboard.Owner, jumpDirection);
		
		mBlackboard.Looker.goal = new Goal(jumpDirection * 300.0f + mBlackboard.Owner.position);
		
		// Calculate necessary forward speed
		float toPlayerMagnitude = (mBlackboard.Player.position - mBlackboard.Owner.position).magnitude;
		Debug.Log("toPlayerMagnitude: " + toPlayerMagnitude);
		
		forwardVelocity = mBlackboard.DesiredVelocity;
		forwardVelocity.y = 0.0f;
		// The forward speed is 4% more than the straight-line distance to the player, but never
		// below 18. For example, 50 units away gives 52, and 10 units away gives 18.
		forwardSpeed = Mathf.Max(toPlayerMagnitude * 1.04f, 18.0f);
		heightReached = false;
		// FixedUpdate changes jumpSpeed and gravity, so they are reset here to let a reused
		// instance jump the same way again.
		jumpSpeed = 34f;
		gravity = -6f;
		elapsedTime = 0.0f;
		
		// c is how far the owner must rise to reach jumpHeight above the terrain. With the owner
		// at terrain level, it is 21.
		float c = jumpHeight + (Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position) - mBlackboard.Owner.position.y);
		
		// With the defaults, this is the smaller root of 6t² − 34t + c = 0, taken as the rise
		// time. Abs keeps the square root real when the discriminant is negative.
		totalTime = (jumpSpeed - Mathf.Sqrt(Mathf.Abs(jumpSpeed * jumpSpeed - 4.0f * gravity * c * -1.0f))) / (2.0f * gravity * -1.0f);
		// Adds a fall time of sqrt((21 + 30) / 31), about 1.28 s, from jumpHeight down to endDepth
		// under the combined gravity.
		totalTime += Mathf.Sqrt((jumpHeight-endDepth)/(gravity + extraGravity) * -1.0f);
		Debug.Log("qResult: "+totalTime + " | c: " + c + " | more: " + (jumpSpeed * jumpSpeed - 4.0f * gravity * c * -1.0f));
		// The clock starts at 0.3 s, so the animation begins slightly into the clip.
		elapsedTime = 0.3f;
	}
	
	public override void FixedUpdate()
	{
		elapsedTime += Time.deltaTime;
		
		float t = elapsedTime / totalTime;
		
		mBlackboard.Animations["gameJumpStart"].normalizedTime = t;
		mBlackboard.Animations["mouth"].normalizedTime = 0.5f;
		
		// Going up... constantly decrease jump speed
		jumpSpeed += gravity * Time.deltaTime;
		mBlackboard.Owner.position += new Vector3(0.0f, jumpSpeed * Time.deltaTime, 0.0f);
		
		// When falling down, surface underneath the water to complete jump
		Vector3 position = mBlackboard.Owner.position;
		position.y = Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position);
		if (!heightReached) {
			float heightAboveTerrain = mBlackboard.Owner.position.y - Terrain.activeTerrain.SampleHeight(mBlackboard.Owner.position);
			// At the peak, gravity becomes −6 − 25 = −31 and vertical speed is zeroed, so the
			// descent starts from rest and is steeper than the climb.
			if (heightAboveTerrain >= jumpHeight) {
				heightReached = true;
				gravity += extraGravity;
				jumpSpeed = 0.0f;
			}
		}
		else if ( (position.y-mBlackboard.Owner.position.y) > -endDepth) {
			mCurrentState = NodeState.Success;
		}
		
		// The force is the gap between forwardSpeed along jumpDirection and the current velocity,
		// steering the rigidbody's velocity toward that target.
		mBlackboard.Rigidbody.AddForce(forwardSpeed * jumpDirection - mBlackboard.Rigidbody.velocity);
	}
	
	public override void End()
	{
		base.End();
		Debug.Log("TotalTime: "+elapsedTime);
		mBlackboard.Animations["mouth"].normalizedTime = 0.0f;
	}
}
