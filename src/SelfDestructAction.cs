/*
 * On its first physics step, destroys the owner's whole GameObject, without setting a task state.
 */
using UnityEngine;

public class SelfDestructAction : Task
{
	public SelfDestructAction(Blackboard bb) : base(bb) {}
	
	public override void Start()
	{
		Debug.Log("SelfDestructAction::Start");
		base.Start();
	}
	
	public override void FixedUpdate()
	{
		Debug.Log("SelfDestructAction::FixedUpdate");
		GameObject.Destroy(mBlackboard.Owner.gameObject);
	}
	
	public override void End()
	{
		base.End();
	}
}
