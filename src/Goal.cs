/*
 * A target point taken either from a Transform, read live on each access, or from a fixed
 * position, with an offset added. A rigidbody can be attached for callers that need the target's
 * velocity. Position prefers the Transform, falls back to the stored position, and otherwise logs
 * an error and returns the origin.
 */
using UnityEngine;

public class Goal {
    private Transform transform;
    private Vector3? position;

    public Rigidbody rigidbody;

    public Vector3 offset = Vector3.zero;

    public Goal(Transform transform)
    {
        this.transform = transform;
    }

    public Goal(Vector3 position)
    {
        this.position = position;
    }

    public Goal(Transform transform, Vector3 offset)
    {
        this.transform = transform;
        this.offset = offset;
    }

    public Goal(Vector3 position, Vector3 offset)
    {
        this.position = position;
        this.offset = offset;
    }

    public Goal(Transform transform, Vector3 offset, Rigidbody rigidbody)
    {
        this.transform = transform;
        this.offset = offset;
        this.rigidbody = rigidbody;
    }

    public Goal(Vector3 position, Vector3 offset, Rigidbody rigidbody)
    {
        this.position = position;
        this.offset = offset;
        this.rigidbody = rigidbody;
    }

    public Transform Trans
    {
        get
        {
            if (transform) {
                return transform;
            }
            else
            {
                Debug.LogError("Transform not set! Why would you try to call Trans?");
                return null;
            }
        }
    }

    public Vector3 Position
    {
        get
        {
            // Unity's bool conversion treats a destroyed Transform as false. A goal built from a
            // Transform has no stored position, so once that object is destroyed, Position logs an
            // error and returns Vector3.zero.
            if (transform) {
                return transform.position + offset;
            }
            else if (position != null) {
                return position.Value + offset;
            }
            Debug.LogError("Goal not correctly set");
            return Vector3.zero;
        }
    }
}
