/*
 * Short hop. The owner rises with speed 38 slowed by gravity for the first 80% of jumpLength (0.6
 * s), then falls for the remaining 0.15 s, and the task succeeds after 0.75 s. Seek is on from
 * Start to End, and each step adds a small forward force.
 */
using UnityEngine;

public class SmallJump : Task
{
	private float timer;
	private float jumpLength = 0.75f;
	private float jumpSpeed = 38.0f;
	private float gravity = -6.0f;

    public SmallJump(Blackboard bb) : base(bb) {}
    
    public override void Start()
    {
        Debug.Log("SmallJump:Start");
        base.Start();
        
        // Go in the direction the whale is facing
        mBlackboard.SteeringBehavior.SeekOn();
        
        mBlackboard.Animations.Play("gameJumpEnd");
        mBlackboard.Animations.wrapMode = WrapMode.Once;
        
        timer = 0.0f;
        // jumpSpeed changes during the hop and is reset here so a reused instance hops the same
        // way again.
        jumpSpeed = 38.0f;
    }
    
    public override void FixedUpdate()
    {
		timer += Time.deltaTime;
		
		if(!mBlackboard.Animations.IsPlaying("gameJumpEnd")) {
			Debug.Log("Small jump not playing");
		}
		
		if(timer < jumpLength * 0.8f) {
			jumpSpeed += gravity * Time.deltaTime;
			mBlackboard.Owner.position += new Vector3(0.0f, jumpSpeed * Time.deltaTime, 0.0f);
		}
		else if(timer < jumpLength) {
			// The sign flips only once, since after the flip the speed stays negative. For
			// example, about 38 − 6 × 0.6 = 34.4 becomes −34.4 and then grows more negative.
			if (jumpSpeed > 0.0f) {
				jumpSpeed *= -1.0f;
			}
			jumpSpeed += gravity * Time.deltaTime;
			mBlackboard.Owner.position += new Vector3(0.0f, jumpSpeed * Time.deltaTime, 0.0f);
		}
		else {
			mCurrentState = NodeState.Success;
		}
		
		mBlackboard.Rigidbody.AddForce(mBlackboard.Owner.forward * 0.03f);
    }
    
    public override void End()
    {
        Debug.Log("SmallJump::End");
        base.End();
        mBlackboard.SteeringBehavior.SeekOff();
    }
}
