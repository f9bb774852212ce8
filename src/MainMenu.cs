/*
 * Draws the title menu. Play loads a scene by name, Credits loads one by build index, and Quit
 * exits the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public string playName;
	public int demoNum;
	public int levelSelectNum;
	public int creditNum;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(Screen.width / 5, Screen.height / 5, (Screen.width * 3) / 5, (Screen.height * 1) / 5), "Knight of the Halloween Night 2: Night of the Halloween Night");
		
		if (GUI.Button(new Rect((Screen.width * 3) / 10, (Screen.height * 9) / 20, (Screen.width * 2) / 5, (Screen.height * 1) / 20), "Play"))
		{
			Application.LoadLevel(playName);
		}
		
		if (GUI.Button(new Rect((Screen.width * 3) / 10, (Screen.height * 21) / 40, (Screen.width * 2) / 5, (Screen.height * 1) / 20), "Credits"))
		{
			Application.LoadLevel(creditNum);
		}
		
		// Because && short-circuits, the Quit button is not even drawn on the Windows or OSX web
		// player platforms. On those platforms it cannot be clicked at all.
		if (Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer &&
			GUI.Button(new Rect((Screen.width * 3) / 10, (Screen.height * 24) / 40, (Screen.width * 2) / 5, (Screen.height * 1) / 20), "Quit"))
		{
			Application.Quit();
		}
	}
}
