/*
 * Follow camera for the boat. Update sets a yaw offset from the right stick. ManualLateUpdate is
 * not a Unity callback, so another script must call it each frame; it places the camera behind and
 * above the target and aims at it. In chase mode the offset is fixed at 180 degrees and the
 * position comes from a bezier path. Leaving chase mode eases the offset back to the value stored
 * when the chase began before the stick works again.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public static SmoothFollow smoothFollowSingleton;
    
	public float distance = 10f;
    public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	
	public float targetYOffset = 5f;
	public float lookDamping = 2f;
	public float minHeightAboveTerrain = 1f;
	
	public Terrain terrain;

    private Transform myTransform;

    private bool isWhaleChasing = true;
    private bool inChaseMode = false;
	public Transform target;
	
	private float rotationOffset;
	private float currentRotationAngle;
	public PiecewiseBezier path;
	private int pathSegment = 0;

    private float c;
    private float thetaOffset = 0;
    private float baseTheta = 0;
	
	private float storedOffset = 0;
	private bool canControl = true;
	
	public bool InChaseMode 
	{
		get { return inChaseMode; }
		set {
			if (value == true && inChaseMode == false)
			{
                storedOffset = rotationOffset;
                canControl = false;
                isWhaleChasing = true;
			}
			inChaseMode = value;
		}
	}

    public bool IsWhaleChasing
    {
        get { return isWhaleChasing; }
        set { isWhaleChasing = value; }
    }
		
	void Start (){
	    smoothFollowSingleton = this;
        myTransform = transform;
        currentRotationAngle = myTransform.eulerAngles.y;
        // c is the straight-line distance from the target to the camera, and baseTheta is its
        // elevation angle. For distance 10 and height 5, c is about 11.18 and baseTheta about 26.6
        // degrees, so c·cos(baseTheta) gives back the horizontal distance of 10.
        c = Mathf.Sqrt(distance * distance + height * height);
        baseTheta = Mathf.Atan2(height, distance) * Mathf.Rad2Deg;
	}
	
	void Update()
	{
		if( canControl && CameraController.cameraControllerSingleton.CurrentCameraState == CameraController.CameraState.BoatFollow &&  Time.timeScale > 0.01f && ! EnterOasis.enterOasisVisible )
		{
			rotationOffset += InputManager.GetAxisRaw( Axis.RightHorizontal ) * 5.0f * (PauseMenu.CameraSensitivity);
			// Repeat keeps the offset in [0, 360).
			rotationOffset = Mathf.Repeat(rotationOffset, 360f);
		}
		else if( inChaseMode )
		{
			rotationOffset = 180f;
		}
		else //defaulting the camera
		{
			// Eases back at 120 degrees per second and returns control once within 5 degrees. This
			// branch also runs when control is allowed but the camera is out of boat-follow or the
			// game is paused.
			rotationOffset = Mathf.MoveTowards(rotationOffset, storedOffset, 120f * Time.deltaTime);
			if( Mathf.Abs(rotationOffset - storedOffset) < 5f )
				canControl = true;
			
		}
	}
	
	public void ManualLateUpdate()
	{
		if (!target)
			return;
		
		
		float wantedRotationAngle = target.eulerAngles.y;
		
		// Averages the target's height with that of a point distance behind it, then adds height,
		// so a pitched target raises or lowers the camera.
		float wantedHeight = target.position.y + (target.TransformPoint(-Vector3.forward * distance).y - target.position.y) * .5f + height;
		
		float currentHeight = myTransform.position.y;
		
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
        currentHeight = wantedHeight;
		// MOVEMENT CODE
		
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle + rotationOffset, 0); 
		
		if (inChaseMode && (path != null))
		{
            if (isWhaleChasing)
			{
				// Projects the normal follow position onto the current path segment. When the
				// closest parameter reaches 1 it moves to the next segment, and past the last one
				// it holds at that segment's end.
				float point = path.ClosestPoint(pathSegment, (target.position - (currentRotation * Vector3.forward * c * Mathf.Cos((baseTheta + thetaOffset) * Mathf.Deg2Rad))));
				if (point >= 1.0f)
				{
					point = path.ClosestPoint(++pathSegment, (target.position - (currentRotation * Vector3.forward * c * Mathf.Cos((baseTheta + thetaOffset) * Mathf.Deg2Rad))));
				}
				
				if (pathSegment == path.bezierPoints.Length)
				{
					pathSegment = path.bezierPoints.Length-1;
					point = 1.0f;
				}
				
				myTransform.position = path.SamplePoint(pathSegment, point);
			}
			else
			{
                // This branch puts the camera 40 units higher and aims for a point six follow
                // distances past the target, on the side opposite the usual follow position.
                currentHeight = wantedHeight + 40.0f;
                float point = path.ClosestPoint(pathSegment, (target.position - (currentRotation * (-Vector3.forward * 6) * c * Mathf.Cos((baseTheta + thetaOffset) * Mathf.Deg2Rad))));
				if (point >= 1.0f)
				{
					point = path.ClosestPoint(++pathSegment, (target.position - (currentRotation * (-Vector3.forward * 6) * c * Mathf.Cos((baseTheta + thetaOffset) * Mathf.Deg2Rad))));
				}
				
				myTransform.position = path.SamplePoint(pathSegment, point);
			}
		}
		else
		{
			myTransform.position = target.position;
			
			myTransform.position -= (currentRotation * Vector3.forward * c * Mathf.Cos((baseTheta + thetaOffset) * Mathf.Deg2Rad));
			
		}
		
		myTransform.position = new Vector3( myTransform.position.x, currentHeight, myTransform.position.z );
		

        if (terrain != null)
        {
            // Lifts the camera to at least 1.5 units above the sampled terrain, after the height
            // has already been fixed.
            if (myTransform.position.y < terrain.SampleHeight(myTransform.position) + 1.5f)
            {
                myTransform.position = new Vector3(myTransform.position.x, terrain.SampleHeight(myTransform.position) + 1.5f, myTransform.position.z);
            }
        }

		// ROTATION CODE
		
		
		myTransform.LookAt(target.position + Vector3.up*targetYOffset);
	}
}
