/*
 * Makes the sail body match the controller's current sailUp flag through the force-up or
 * force-down call.
 */
using UnityEngine;

public class PlayerLoader : MonoBehaviour {
	
	public void RefreshSail () {
		if (PlayerController.playerControllerSingleton.sailUp) {
			SailBody.sailBodySingleton.ForceSailFullUp();
		} else {
			SailBody.sailBodySingleton.ForceSailFullDown();
		}
	}
}
