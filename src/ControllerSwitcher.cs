/*
 * Reports first-person control as active only while an on-foot controller is set and its object is
 * active; the last awoken instance is the singleton.
 */
using UnityEngine;

public class ControllerSwitcher : MonoBehaviour {
	public static ControllerSwitcher controllerSwitcherSingleton;
	
	public OnFootController onFootController;
	
	public bool FirstPersonActive {
		get { return onFootController != null && onFootController.gameObject.active; }
	}
	
	void Awake () {
		controllerSwitcherSingleton = this;
	}
}
