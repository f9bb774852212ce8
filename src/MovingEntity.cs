/*
 * Unity component that drives an NPC through a stack of NPCState objects. ChangeState replaces the
 * top state, PushState suspends it with Exit and adds a new one, and PopState removes it and
 * re-enters the state below. Update checks validity from the bottom up, trims the stack, then
 * executes only the top state, and FixedUpdate calls FixedExecute on the top state alone. Start
 * creates the steering and caches components, so states must not be entered before it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingEntity : MonoBehaviour {

    protected SteeringBehaviors steering;
    protected Rigidbody mover;
    protected Looker looker;
	public string scurrentState;
    [System.NonSerialized]
    public NPCState currentState;
    protected AnimationManager animation;
    [System.NonSerialized]
    public Transform self;

    public float speed = 1.0f;
    /// <summary>
    /// The default goal is the world origin.
    /// </summary>
    public Goal goal = new Goal(Vector3.zero);
    protected List<NPCState> states = new List<NPCState>();
	
    public Rigidbody Mover { get { return mover; } }
    public Looker Looker { get { return looker; } }
    public AnimationManager Animation { get { return animation; } }

    protected virtual void Start()
    {
        steering = new SteeringBehaviors(this);
        looker = GetComponent<Looker>();
        animation = GetComponent<AnimationManager>();
        mover = rigidbody;
        self = transform;
    }

    public void ChangeState(NPCState newState)
    {
        int stackCount = states.Count;
        if (stackCount > 0) {
            // The old top state gets Exit before removal, and the new state gets its references
            // before Enter, because Enter implementations use them.
            states[stackCount - 1].Exit();
            states.RemoveAt(stackCount - 1);
        }
        newState.npc = this;
        newState.steering = steering;
        newState.mover = rigidbody;
        newState.Enter();
        states.Add(newState);
    }

    public void PushState(NPCState newState)
    {
        int stackCount = states.Count;
        if (stackCount > 0) {
            states[stackCount - 1].Exit();
        }
        // Unlike ChangeState, this method does not assign mover on the pushed state.
        newState.npc = this;
        newState.steering = steering;

        newState.Enter();
        states.Add(newState);
    }

    public void PopState()
    {
        int stackCount = states.Count;
        if (stackCount > 0) {
            states[stackCount - 1].Exit();
            states.RemoveAt(stackCount - 1);
        }
        stackCount = states.Count;
        if (stackCount > 0)
        {
            // A suspended state is re-entered with Enter, so Enter may run several times on the
            // same state object.
            states[stackCount - 1].Enter();
        }
    }
    protected virtual void Update()
    {
        int stackCount = states.Count;
        bool changed = false;

        // The first state from the bottom that is not Valid decides the trim. Invalid removes that
        // state and every state above it, while ChildrenInvalid keeps it and removes only those
        // above. For example, with stack [A, B, C] and B Invalid, C and B get Exit, then A gets
        // Enter.
        for (int i = 0; i < stackCount; i++)
        {
            switch (states[i].CheckValidity())
            {
                case GeneralState.Validity.Invalid:
                    for (int j = stackCount - 1; j >= i; j--) {
                        states[j].Exit();
                        states.RemoveAt(j);
                    }
                    changed = true;
                    break;

                case GeneralState.Validity.ChildrenInvalid:
                    for (int j = stackCount - 1; j > i; j--) {
                        states[j].Exit();
                        states.RemoveAt(j);
                    }
                    changed = true;
                    break;
            }
            if (changed) {
                // Enter runs only if the stack actually shrank. ChildrenInvalid on the top state
                // removes nothing, so that state is not re-entered.
                if (states.Count > 0 && states.Count < stackCount)
                    states[states.Count - 1].Enter();
                break;
            }
        }

        stackCount = states.Count;
        if (stackCount > 0) {
            states[stackCount - 1].Execute();

        }
        stackCount = states.Count;
        if (stackCount > 0) {
            // These mirror the top state after any trimming. The string is its ToString text.
            currentState = states[stackCount-1];
            scurrentState = states[stackCount-1].ToString();
        }
    }
    private void DebugSteering()
    {
        Debug.Log("Seek: " + steering.SeekCheck + " Flee: " + steering.FleeCheck + " Wander: " + steering.WanderCheck + " Pursue: "+steering.PursueCheck);
    }
    protected virtual void FixedUpdate()
    {
        int stackCount = states.Count;
        if (stackCount > 0) {
            states[stackCount - 1].FixedExecute();
        }
        
    }


    public void AddForce(Vector3 force)
    {
        // VelocityChange changes velocity directly, ignoring mass, unlike the default Force mode
        // used by the states.
        mover.AddForce(force, ForceMode.VelocityChange);
    }
}
