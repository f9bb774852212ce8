/*
 * Draws a static credits screen on every GUI pass: six boxes in one column, and a Back button that
 * loads the scene at build index 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreditsMenu : MonoBehaviour 
{
	public string backName;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{

		// Every box is three fifths of the screen wide and starts one fifth from the left. The
		// rows start at 2/32 of the height, step down by 3/32 and are 1/16 tall, with integer
		// division truncating. On a 1080 px screen the first box spans y 67 to 134 and the second
		// starts at 168.
		GUI.Box(new Rect(Screen.width / 5, (Screen.height * 2) / 32, (Screen.width * 3) / 5, Screen.height / 16), "Alex Carter: Designer, Mister Manager, super sweet ambient effects Man");
		GUI.Box(new Rect(Screen.width / 5, (Screen.height * 5) / 32, (Screen.width * 3) / 5, Screen.height / 16), "Ben Fowler: Ship engineer, lead designer/creative director");
		GUI.Box(new Rect(Screen.width / 5, (Screen.height * 8) / 32, (Screen.width * 3) / 5, Screen.height / 16), "Chris Lane Porter: AI badass, creepy tonal music spectacular");
		GUI.Box(new Rect(Screen.width / 5, (Screen.height * 11) / 32, (Screen.width * 3) / 5, Screen.height / 16), "Dana Wells: 'Boat goes VROOM! And its damn pretty doing it' shader/controller programmer");		
		GUI.Box(new Rect(Screen.width / 5, (Screen.height * 14) / 32, (Screen.width * 3) / 5, Screen.height / 16), "Evan: 'Haunts your nightmares' whale 3d artist and animator");
		
		GUI.Box(new Rect(Screen.width / 5, (Screen.height * 17) / 32, (Screen.width * 3) / 5, Screen.height / 16), "Felix Grant: King of the Hill level designer and scaled decision maker");
		
		if (GUI.Button(new Rect(Screen.width / 5, (Screen.height * 24) / 32, (Screen.width * 3) / 5, Screen.height / 20), "Back"))
		{
			Application.LoadLevel(0);
		}
	}
}
