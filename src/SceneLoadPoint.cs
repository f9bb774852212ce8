/*
 * Places the player at this spawn point on scene start and saves it as the load location, then
 * forces the sail up or down. The point is chosen in one of two cases. Either no scene-switch
 * trigger has set a load state and the saved load index equals loadIndex, or the latest trigger's
 * load state equals loadIndex.
 */
using UnityEngine;

public class SceneLoadPoint : MonoBehaviour {

	public bool sailUp = false;
	public int loadIndex = -1;
	
	// Use this for initialization
	void Start () 
	{
		// Both branches do the same work; only the test that selects the point differs.
		if( SceneSwitchTrigger.RecentLoadState < 0 && SaveManager.GetLoadIndex() == loadIndex )
		{
			PlayerController.playerControllerSingleton.myTransform.position = transform.position;
			PlayerController.playerControllerSingleton.myTransform.rotation = transform.rotation;
			PlayerController.playerControllerSingleton.GetComponent<PlayerLoader>().RefreshSail();
			
			SaveManager.SaveLoadLocation( Application.loadedLevel, loadIndex );
			if( sailUp ) SailBody.sailBodySingleton.ForceSailFullUp();
			else SailBody.sailBodySingleton.ForceSailFullDown();
		}
		else if( SceneSwitchTrigger.RecentLoadState == loadIndex )
		{
			PlayerController.playerControllerSingleton.myTransform.position = transform.position;
			PlayerController.playerControllerSingleton.myTransform.rotation = transform.rotation;
			PlayerController.playerControllerSingleton.GetComponent<PlayerLoader>().RefreshSail();
			
			SaveManager.SaveLoadLocation( Application.loadedLevel, loadIndex );
			if( sailUp ) SailBody.sailBodySingleton.ForceSailFullUp();
			else SailBody.sailBodySingleton.ForceSailFullDown();
		}
	}
}
