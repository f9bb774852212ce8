using UnityEngine;

public class SaveOpening : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		SaveManager.SaveLoadLocation( Application.loadedLevel, 0 );
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
