/*
 * Turns its object each LateUpdate, by at most maxDegreesDelta degrees, toward the horizontal
 * direction of goal, while rotating the object's up axis onto the up field. Snap applies the same
 * target rotation at once. difference exposes the horizontal angle between the object's facing and
 * the goal.
 */
using UnityEngine;

public class Looker : MonoBehaviour {

// Rotate towards the goal

    public Goal goal;
    /// <summary>
    /// The angle in degrees between the flattened goal direction and the flattened forward, updated
    /// by LateUpdate and Snap.
    /// </summary>
    public float difference;

    private Transform self;

    public Vector3 up = Vector3.up;
    public float maxDegreesDelta = 2.0f;

    void Start()
    {
        // LateUpdate and Snap both read self and goal, so goal must be set and Start must have run
        // before either is used.
        self = transform;
    }

    void LateUpdate()
    {
        // The direction is normalized before y is cleared, so the flattened vector can be shorter
        // than 1. LookRotation only needs its direction.
        Vector3 diff = (goal.Position - self.position).normalized;
        diff.y = 0.0f;

        Vector3 myForward = self.forward;
        myForward.y = 0.0f;

        difference = Vector3.Angle(diff, myForward);
        
        Quaternion destRotation = Quaternion.identity;
        // This rotation takes the current up axis to the desired up, and it is applied after the
        // look rotation.
        Quaternion extraAngle = Quaternion.FromToRotation(self.up, up);

        // A goal straight above or below gives a zero direction, which LookRotation cannot use, so
        // the rotation falls back to identity.
        if (diff != Vector3.zero)
        {
            destRotation = Quaternion.LookRotation(diff, up);
        }

        self.rotation = Quaternion.RotateTowards(self.rotation, destRotation * extraAngle, maxDegreesDelta); 
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (goal != null) {
            Gizmos.DrawSphere(goal.Position, 2.0f);
        }
        Gizmos.DrawLine(transform.position, transform.position + up * 10.0f);
    }
	
    public void Snap() {
        Vector3 diff = (goal.Position - self.position).normalized;
        diff.y = 0.0f;

        Vector3 myForward = self.forward;
        myForward.y = 0.0f;

        difference = Vector3.Angle(diff, myForward);

        Quaternion destRotation = Quaternion.identity;
        Quaternion extraAngle = Quaternion.FromToRotation(self.up, up);

        if (diff != Vector3.zero)
        {
            destRotation = Quaternion.LookRotation(diff, up);
        }

        self.rotation = destRotation * extraAngle;
    }
}
