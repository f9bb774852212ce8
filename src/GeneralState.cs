/*
 * Base class for stack-held states: every hook does nothing by default, and CheckValidity reports
 * Valid unless a subclass overrides it.
 */
using UnityEngine;

public class GeneralState {

    public enum Validity
    {
        Valid,
        Invalid,
        ChildrenInvalid
    }
	
    public virtual void Enter()
    {

    }

    public virtual void Execute()
    {
        
    }

    public virtual void FixedExecute()
    {

    }

    public virtual void Exit()
    {

    }

    public virtual Validity CheckValidity()
    {
        return Validity.Valid;
    }
}
