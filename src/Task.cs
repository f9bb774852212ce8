/*
 * Base task: it holds the shared blackboard and starts Ready. Start marks it Running, while
 * FixedUpdate and End do nothing unless overridden.
 */
using UnityEngine;

public class Task
{
	protected Blackboard mBlackboard;
	protected NodeState mCurrentState;
	
	public Task(Blackboard bb)
	{
		mBlackboard = bb;
		mCurrentState = NodeState.Ready;
	}
	
	public NodeState CurrentState { get { return mCurrentState; } }
	
	public virtual void Start()
	{
		mCurrentState = NodeState.Running;
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	public virtual void End()
	{
	}
}
