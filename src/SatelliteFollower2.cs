/*
 * Copies followPoint's world position and horizontal heading onto this object each LateUpdate,
 * each copy switched by its flag.
 */
using UnityEngine;
//simple script to make one transform force match another
public class SatelliteFollower2 : MonoBehaviour {
    public Transform followPoint;

    Transform myTransform;

    public bool matchPosition = true;
    public bool matchYRotation = true;

    void Start()
    {
        myTransform = transform;
    }

    void LateUpdate()
    {
        if (matchPosition) { myTransform.position = followPoint.position; }
        // Zeroing y keeps only the target's heading, so this object stays upright while turning
        // with it.
        if (matchYRotation) { Vector3 follow = followPoint.forward; follow.y = 0; myTransform.forward = follow; }
    }
}
