/*
 * Plain data holder that CreateBehaviorTree.Start fills once and passes to every task it builds
 * and to SteeringBehaviors, which reads Goal and Rigidbody and writes DesiredVelocity.
 */
using UnityEngine;

// What the whale's tasks share
public class Blackboard
{
	public Transform Owner;
	public Transform Player;
	public Rigidbody Rigidbody;
	public Animation Animations;
	public Looker Looker;
	public Goal Goal;
	public SteeringBehaviors SteeringBehavior;
	public PiecewiseBezier BezierPath;
	public int PathSegment;
	public float Depth;
	public float LeashDistance;
	public Vector3 DesiredVelocity;
	public bool Flag;
	public AudioClip jumpGrowl;
	public AudioClip bashGrowl;
}
