/*
 * When the player first enters this trigger, the boat's sail is forced down and a coroutine
 * starts. The coroutine waits out any camera animation and shows a persistent "View Journal"
 * prompt until the journal is open. Once the camera is back to following the boat, it prompts
 * raising the sail if the sail is still down, then removes this component.
 */
using UnityEngine;
using System.Collections;

public class ForceSailDownThenPrompt : MonoBehaviour {
	
	private bool triggered = false;
	private bool prompted = false;
	
	void OnTriggerEnter (Collider other) {
		// The triggered flag makes the sequence run once, even if the player leaves and re-enters
		// the collider.
		if (!triggered && other.tag == "Player") {
			PlayerController.playerControllerSingleton.sailUp = false;
			StartCoroutine(PromptAfterAnimation());
			triggered = true;
		}
	}
	
	private IEnumerator PromptAfterAnimation() {
		while (CameraController.cameraControllerSingleton.GetCameraState() == CameraController.CameraState.InAnimation) {
			yield return null;
		}
		bool journalViewed = false;
		HelpPopups.popupSingleton.ShowPersistentInstruction("View Journal", "PressY", 425);
		while (!journalViewed) {
			if (CameraController.cameraControllerSingleton.GetCameraState() == CameraController.CameraState.Journal ||
				(CameraController.cameraControllerSingleton.GetCameraState() == CameraController.CameraState.FirstPerson &&
				OnFootJournal.onFootJournalSingleton.viewingJournal)) {
				journalViewed = true;
			}
			yield return null;
		}
		HelpPopups.popupSingleton.RemovePersistentInstructions();
		while (CameraController.cameraControllerSingleton.GetCameraState() != CameraController.CameraState.BoatFollow) {
			yield return null;
		}
		if (!PlayerController.playerControllerSingleton.sailUp) {
			HelpPopups.popupSingleton.ShowInstruction(5f, "Raise Sail", "PressA", 400);
		}
		// Destroy(this) removes only this component; the GameObject and its collider stay in the
		// scene.
		Destroy(this);
	}
}
