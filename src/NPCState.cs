/*
 * NPCState holds the entity, steering and rigidbody references that MovingEntity fills in before
 * calling Enter. MoveToGoal seeks npc.goal with the looker tracking it and pops itself once
 * horizontally within 1 unit, stopping the body on exit. WanderState wanders with the looker
 * disabled and turns both back when it exits.
 */
using UnityEngine;

public class NPCState : GeneralState {

    public MovingEntity npc;
    public SteeringBehaviors steering;
    public Rigidbody mover;

    public override void Enter()
    {
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
    }
}

public class MoveToGoal : NPCState
{
    public override void Enter()
    {
        steering.SeekOn();
        npc.Looker.goal = npc.goal;
    }

    public override void FixedExecute()
    {
        npc.Looker.goal = npc.goal;
        Vector3 skyCoordinates = npc.goal.Position - npc.transform.position;
        skyCoordinates.y = 0.0f;
        // This compares a squared distance, so arrival means less than 1 unit apart horizontally.
        // Height is ignored.
        if (skyCoordinates.sqrMagnitude < 1.0f) {
            // PopState calls this state's Exit, which zeroes velocity and turns seek off, so the
            // return skips any further steering.
            npc.PopState();
            return;
        }

        Vector3 desiredVelocity = steering.Calculate();
        npc.Mover.AddForce(desiredVelocity - npc.Mover.velocity);
    }

    public override void Exit()
    {
        npc.Mover.velocity = Vector3.zero;
        steering.SeekOff();
    }

}

public class WanderState : NPCState
{
    public override void Enter()
    {
        steering.WanderOn();
        npc.Looker.enabled = false;
    }

    public override void Execute()
    {
        Vector3 desiredVelocity = steering.Calculate();
        // This runs in Execute, once per frame, and adds the raw desired velocity as a force
        // rather than its difference from the current velocity.
        npc.Mover.AddForce(desiredVelocity);
    }

    public override void Exit()
    {
        steering.WanderOff();
        npc.Looker.enabled = true;
    }
}
