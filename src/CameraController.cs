/*
 * Owns the main camera's mode and, after other updates, places the camera for it: trailing a boat
 * follow point, fixed at a first-person point, locked to an animated point in cut scenes, or
 * blended toward a journal view. SetCameraState gates every mode change and switches player input
 * along with it. The journal transition shares two timers, journalT for the blend and pauseTimer
 * for holds, which LateUpdate advances in the journal and unwinds in other modes.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {
	public enum CameraState { BoatFollow, FirstPerson, InAnimation, InAnimationNoBars, Journal, ManualControl }
	
	const float openPauseTime = 0.25f;
	const float closePauseTime = 0.75f;
	const float shakeTime = 0.3f;
	
	private CameraState cameraState;
	public CameraState initialCameraState;
	private Camera myCamera;
	private SmoothFollow smoothFollow;
	private Transform myTransform;
	
	public Transform boatFollowCameraPoint;
	public Transform firstPersonPoint;
	public Transform animationCameraPoint;
	public Transform journalCameraPoint;
	public static ItemCollection activeItemCollection;
	
	Vector3 velocity = Vector3.zero;
	Vector3 velocity2 = Vector3.zero;
	/// <summary>
	/// journalT blends from the boat view (0) to the journal view (1) and moves by Time.deltaTime,
	/// so each full swing takes one second.
	/// </summary>
	float journalT;
	/// <summary>
	/// pauseTimer times the 0.25 s hold after the journal view is reached and the 0.75 s hold
	/// before pulling back; entering and leaving both reset it.
	/// </summary>
	float pauseTimer;
	bool exitingJournal;
	float shakeTimer;
	
	public static CameraController cameraControllerSingleton = null;
	
	public CameraState CurrentCameraState {
		get { 
			return cameraState;
		}
	}
	
	public SmoothFollow GetSmoothFollow {
		get {
			return smoothFollow;
		}
	}
	
	public Transform GetTransform() {
		return myTransform;
	}
	
	public bool InCutScene {
		get {
			return cameraState == CameraState.InAnimation;
		}
	}
	
	public static bool InJournalMode {
		get { return cameraControllerSingleton.cameraState == CameraState.Journal; }
	}
	
	public CameraState GetCameraState()
	{
		return cameraState;
	}
	
	/// <summary>
	/// Returns true for the current state or a successful change, and false, leaving state
	/// unchanged, while a cut-scene animation point is still set; AnimationsOver must clear it
	/// before a cut scene can be left.
	/// </summary>
	public bool SetCameraState(CameraState newCameraState)
	{
		if(newCameraState == cameraState)
		{
			return true;
		}
		
		switch(cameraState)
		{
		case CameraState.BoatFollow:
			break;
		case CameraState.FirstPerson:
			// First-person mode narrows the near plane to 0.15; leaving it restores 0.2.
			myCamera.nearClipPlane = 0.2f;
			break;
		case CameraState.InAnimation:
		case CameraState.InAnimationNoBars:
			if(animationCameraPoint != null)
				return false;
			break;
		case CameraState.Journal:
			break;
		}
		
		switch(newCameraState)
		{
		case CameraState.BoatFollow:
		
			cameraState = newCameraState;
			PlayerController.playerControllerSingleton.controllerActive = true;
			
			return true;
			
		case CameraState.FirstPerson:
		
			myCamera.nearClipPlane = 0.15f;
			PlayerController.playerControllerSingleton.controllerActive = true;
		
			cameraState = newCameraState;
			return true;
			
		case CameraState.InAnimation:
		case CameraState.InAnimationNoBars:
			
			PlayerController.playerControllerSingleton.controllerActive = false;
			cameraState = newCameraState;
			
			return true;
			
		case CameraState.Journal:
		
			PlayerController.playerControllerSingleton.controllerActive = false;
			cameraState = newCameraState;
			
			return true;
			
		case CameraState.ManualControl:
		
			PlayerController.playerControllerSingleton.controllerActive = false;
			cameraState = newCameraState;
			return true;
			
		default:
			return false;
		}
	}
	
	public void AnimationsOver()
	{
		animationCameraPoint = null;
	}
	
	
	/// <summary>
	/// The singleton and state are set here so other scripts' Start can read them; the camera and
	/// follow component are fetched only in Start.
	/// </summary>
	void Awake () {
		cameraControllerSingleton = this;
		myTransform = transform;
		cameraState = initialCameraState;
	}
	
	// Use this for initialization
	void Start () {
		myCamera = camera;
		smoothFollow = boatFollowCameraPoint.GetComponent<SmoothFollow>();
	}
	
	public void LateUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Y))
		{
			ShakeCamera(3);
		}
		
		switch(cameraState)
		{
		case CameraState.BoatFollow:

			// The follow point moves first so the placement below uses this frame's position.
			smoothFollow.ManualLateUpdate();
				
			// The pull-back at the end of the last frame can push journalT below 0, so it is
			// clamped before blending.
			journalT = Mathf.Clamp01(journalT);
			myTransform.position = Vector3.Lerp(boatFollowCameraPoint.position, journalCameraPoint.position, journalT);
			myTransform.rotation = Quaternion.Slerp(boatFollowCameraPoint.rotation, journalCameraPoint.rotation, journalT);
			
			// The pose is reset from the follow point each frame before shaking, so shake
			// rotations never pile up.
			ApplyCameraShake();
			
			if(
					!smoothFollow.InChaseMode && 
					!ItemCollection.InSequence && 
					(PlayerController.playerControllerSingleton.path == null) &&
					InputManager.GetButtonDown(Button.Y)
			  )
			{
				pauseTimer = 0;
				PlayerController.playerControllerSingleton.sailUp = false;
				SetCameraState(CameraState.Journal);
			}
			break;
		case CameraState.FirstPerson:
			myTransform.position = firstPersonPoint.position;
			myTransform.rotation = firstPersonPoint.rotation;
			break;
		case CameraState.InAnimation:
		case CameraState.InAnimationNoBars:
			if(animationCameraPoint != null) {
				myTransform.position = animationCameraPoint.position;
				myTransform.rotation = animationCameraPoint.rotation;
			}
			break;
		case CameraState.Journal:
		
			PlayerController.playerControllerSingleton.sailUp = false;
			
			journalT = Mathf.Clamp01(journalT + Time.deltaTime);
			
			// Opening from 0 reaches 1 after one second; the journal boat turns on once pauseTimer
			// then passes 0.25 s.
			if(journalT >= 1.0f) {
				if(pauseTimer < openPauseTime) {
					pauseTimer += Time.deltaTime;
				}
				else {
					JournalBoatController.journalBoatSingleton.Active = true;
				}
			}
			
			// Leaving switches state mid-frame, so the block after the switch already starts the
			// 0.75 s hold this frame.
			if(smoothFollow.InChaseMode || ItemCollection.InSequence || InputManager.GetButtonDown(Button.Y))
			{
				pauseTimer = 0;
				SetCameraState(CameraState.BoatFollow);
			}
			
			journalT = Mathf.Clamp01(journalT);
			myTransform.position = Vector3.Lerp(boatFollowCameraPoint.position, journalCameraPoint.position, journalT);
			myTransform.rotation = Quaternion.Slerp(boatFollowCameraPoint.rotation, journalCameraPoint.rotation, journalT);
			break;
		case CameraState.ManualControl:
			break;
		}
		
		// Only boat-follow mode reads journalT, so that is where this pull-back is seen.
		if(cameraState != CameraState.Journal)
		{
			JournalBoatController.journalBoatSingleton.Active = false;
			
			if(pauseTimer < closePauseTime) {
				pauseTimer += Time.deltaTime;
			}
			else {
				journalT -= Time.deltaTime;
			}
		}
		
		if(activeItemCollection != null)
		{
			activeItemCollection.LateCollectionUpdate();
		}
	}

	void ApplyCameraShake()
	{
		// With shakeTime 0.3 the 8π wave runs 1.2 cycles before the timer stops, and the
		// amplitudes are then cleared.
		shakeTimer = Mathf.Min(shakeTimer + Time.deltaTime, shakeTime);
		myTransform.Rotate(Vector3.right*Mathf.Sin(shakeTimer*Mathf.PI*8)*velocity.x);
		myTransform.Rotate(Vector3.up*Mathf.Sin(shakeTimer*Mathf.PI*8)*velocity.y);
		myTransform.Rotate(Vector3.forward*Mathf.Sin(shakeTimer*Mathf.PI*8)*velocity.z);
		myTransform.Rotate(Vector3.right*Mathf.Sin(shakeTimer*Mathf.PI*16)*velocity2.x);
		myTransform.Rotate(Vector3.up*Mathf.Sin(shakeTimer*Mathf.PI*16)*velocity2.y);
		myTransform.Rotate(Vector3.forward*Mathf.Sin(shakeTimer*Mathf.PI*24)*velocity2.z);
		
		if(shakeTimer >= shakeTime) {
			velocity = Vector3.zero;
			velocity2 = Vector3.zero;
		}
	}
	
	public void ShakeCamera(float impulse) {
		// Each axis gets a random amplitude in [-impulse, impulse] degrees; impulse 3 gives up to
		// ±3 on the slow wave and ±1.5 on the fast one.
		velocity = new Vector3((Random.value*2 - 1)*impulse, (Random.value*2 - 1)*impulse, (Random.value*2 - 1)*impulse);
		velocity2 = new Vector3((Random.value*2 - 1)*impulse, (Random.value*2 - 1)*impulse, (Random.value*2 - 1)*impulse);
		velocity2 *= 0.5f;
		shakeTimer = 0;
	}
	
	/// <summary>
	/// The iterator body runs only when driven, so callers must start it as a coroutine.
	/// </summary>
	public IEnumerator PlayCutScene(string animationClipName)
	{
		return CutSceneRoutine(animationClipName, false);
	}
	
	public IEnumerator PlayCutSceneHard(string animationClipName)
	{
		return CutSceneRoutine(animationClipName, true);
	}
	
	/// <summary>
	/// Hard starts the clip at once with Play; otherwise it blends in with CrossFade. Either way
	/// the previous mode is restored once the clip stops.
	/// </summary>
	IEnumerator CutSceneRoutine(string animationClipName, bool hard)
	{
		CameraState previousState = cameraState;
		SetCameraState(CameraState.InAnimation);
		if(hard) animation.Play(animationClipName);
		else animation.CrossFade(animationClipName);
		while(animation.IsPlaying(animationClipName))
		{
			yield return null;
		}
		AnimationsOver();
		SetCameraState(previousState);
	}
}
