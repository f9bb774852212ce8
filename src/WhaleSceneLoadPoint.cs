/*
 * On scene start, places the player at one of two spawn points depending on whether the save marks
 * the whale sequence complete. It then refreshes the sail and saves this scene with load index -1.
 */
using UnityEngine;

public class WhaleSceneLoadPoint : MonoBehaviour {

	public Transform whaleNotCompletePoint;
	public Transform whaleCompletePoint;
	
	// Use this for initialization
	void Start () 
	{
		if( SaveManager.CheckWhaleCompleted() )
		{
			PlayerController.playerControllerSingleton.myTransform.position = whaleCompletePoint.position;
			PlayerController.playerControllerSingleton.myTransform.rotation = whaleCompletePoint.rotation;
			PlayerController.playerControllerSingleton.GetComponent<PlayerLoader>().RefreshSail();
			
			// Both branches save the same location; only the spawn transform differs.
			SaveManager.SaveLoadLocation( Application.loadedLevel, -1 );
		}
		else
		{
			PlayerController.playerControllerSingleton.myTransform.position = whaleNotCompletePoint.position;
			PlayerController.playerControllerSingleton.myTransform.rotation = whaleNotCompletePoint.rotation;
			PlayerController.playerControllerSingleton.GetComponent<PlayerLoader>().RefreshSail();
			
			SaveManager.SaveLoadLocation( Application.loadedLevel, -1 );
		}
	}
}
