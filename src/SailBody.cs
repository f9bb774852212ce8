/*
 * Forcing the sail full up or down only sets the player controller's sailUp flag; the last awoken
 * instance is sailBodySingleton.
 */
using UnityEngine;

public class SailBody : MonoBehaviour {
	public static SailBody sailBodySingleton;
	
	void Awake () {
		sailBodySingleton = this;
	}
	
	public void ForceSailFullUp () {
		PlayerController.playerControllerSingleton.sailUp = true;
	}
	
	public void ForceSailFullDown () {
		PlayerController.playerControllerSingleton.sailUp = false;
	}
}
