/*
 * Drives the whale through tasks that share one Blackboard, running one at a time in a fixed cycle
 * of six. Start fills the blackboard from this component's fields and sibling components.
 * FixedUpdate creates the current task when there is none, steps it while Running, and on Success
 * ends it and moves to the next index. Once PathSegment reaches the path's point count, it ends
 * the current task, records the whale as completed in the save and switches to a self-destruct
 * task.
 */
using UnityEngine;

// Runs the whale's tasks in turn until the path runs out
public class CreateBehaviorTree : MonoBehaviour
{
	public Transform player;
	public PiecewiseBezier path;
	public AudioClip jumpGrowl;
	public AudioClip bashGrowl;
	public float depth = 10.0f;
	public float leashDistance = 500.0f;
	
	private Blackboard mBlackboard;
	private Task mCurrentTask;
	private int mTaskIndex;
	/// <summary>
	/// Makes the end-of-path check fire once, so SetWhaleCompleted and the self-destruct task are
	/// not restarted on every physics step.
	/// </summary>
	private bool mSelfDestructing;
	
	public Blackboard Blackboard { get { return mBlackboard; } }
	
	void Start()
	{
		mBlackboard = new Blackboard();
		mBlackboard.Owner = transform;
		mBlackboard.Player = player;
		mBlackboard.Rigidbody = rigidbody;
		mBlackboard.Animations = animation;
		mBlackboard.Looker = GetComponent<Looker>();
		mBlackboard.BezierPath = path;
		mBlackboard.Depth = depth;
		mBlackboard.LeashDistance = leashDistance;
		mBlackboard.jumpGrowl = jumpGrowl;
		mBlackboard.bashGrowl = bashGrowl;
		mBlackboard.SteeringBehavior = new SteeringBehaviors(mBlackboard);
	}
	
	void FixedUpdate()
	{
		if (!mSelfDestructing && mBlackboard.PathSegment >= path.bezierPoints.Length) {
			if (mCurrentTask != null) {
				mCurrentTask.End();
			}
			mSelfDestructing = true;
			SaveManager.SetWhaleCompleted();
			mCurrentTask = new SelfDestructAction(mBlackboard);
			mCurrentTask.Start();
		}
		
		if (mCurrentTask == null) {
			mCurrentTask = CreateTask(mTaskIndex);
			mCurrentTask.Start();
		}
		
		if (mCurrentTask.CurrentState == NodeState.Running) {
			mCurrentTask.FixedUpdate();
		}
		
		// Checked after FixedUpdate, so a task that succeeds during this step is ended in the same
		// step.
		if (mCurrentTask.CurrentState == NodeState.Success) {
			mCurrentTask.End();
			mCurrentTask = null;
			// Wraps after index 5 (SmallJump) back to 0 (GetToProperDistance).
			mTaskIndex = (mTaskIndex + 1) % 6;
		}
	}
	
	// A fresh task each time round: the tasks keep their own speeds and timers
	private Task CreateTask(int index)
	{
		switch (index) {
		case 0: return new GetToProperDistance(mBlackboard);
		case 1: return new LungeAction(mBlackboard);
		case 2: return new DiveAction(mBlackboard);
		case 3: return new SurfaceAction(mBlackboard);
		case 4: return new JumpAction(mBlackboard);
		default: return new SmallJump(mBlackboard);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			mBlackboard.Flag = true;
		}
	}
}
