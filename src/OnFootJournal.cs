/*
 * Sets viewingJournal each frame only while first-person control is active and Y is held;
 * hasBeenOpened stays true once it has been set.
 */
using UnityEngine;

public class OnFootJournal : MonoBehaviour {
	public static OnFootJournal onFootJournalSingleton;
	
	public bool viewingJournal = false;
	public bool hasBeenOpened = false;
	
	void Awake () {
		onFootJournalSingleton = this;
	}
	
	void Update () {
		viewingJournal = ControllerSwitcher.controllerSwitcherSingleton != null &&
			ControllerSwitcher.controllerSwitcherSingleton.FirstPersonActive &&
			InputManager.GetButton(Button.Y);
		if (viewingJournal) {
			hasBeenOpened = true;
		}
	}
}
