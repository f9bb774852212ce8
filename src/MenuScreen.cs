/*
 * Draws the title menu with immediate-mode GUI once this object's animation has stopped playing.
 * Continue appears only when SaveManager reports earlier data. Instructions hands control to the
 * boat camera, player, camera follow and item search so controls can be tried, while the control
 * chart is drawn over the scene. Escape reverses those same toggles and brings the buttons back.
 * Credits plays this object's animation, which hides the buttons until it ends.
 */
using UnityEngine;

public class MenuScreen : MonoBehaviour {
	public GUISkin gskin;
	Camera myCamera;
	public Camera boatCamera;
	public SmoothFollow cameraFollow;
	public CameraController cameraController;
	public ItemSearch itemSearch;
	Animation myAnimation;
	public bool credits;
	public bool instructions;
	public bool mainMenu = true;
	
	public Texture escapeBtn;
	public Texture journalBtn;
	public Texture searchBtn;
	public Texture forwardBtn;
	public Texture leftBtn;
	public Texture rightBtn;
	public Texture slowBtn;
	public Texture boostBtn;
	public Texture cameraBtn;
	
	void Start () {
		myCamera = GetComponent<Camera>();
		// The legacy animation shortcut returns the Animation component on this GameObject.
		myAnimation = animation;
		if (PlayerController.playerControllerSingleton != null)
		{
			PlayerController.playerControllerSingleton.halted = true;
		}
		useGUILayout = false;
	}
	void OnGUI () {
		GUI.skin = gskin;
		// The component is fetched lazily here so the isPlaying check below never reads an empty
		// cache.
		if (myAnimation == null) {
			myAnimation = animation;
		}
		// Buttons are hidden while the credits animation plays and while the instructions chart is
		// shown.
		if (!myAnimation.isPlaying && !instructions) {
			MainMenu();
		}
		// OnGUI can run several times per frame while GetKeyDown stays true. The flag is cleared
		// first, so later passes in the same frame skip this block.
		if (instructions && Input.GetKeyDown(KeyCode.Escape))
		{
			// These toggles are the exact reverse of those in Instructions(); keep the two lists
			// in step.
			instructions = false;
			PlayerController.playerControllerSingleton.halted = true;
			cameraFollow.enabled = false;
			cameraController.enabled = false;
			itemSearch.enabled = false;
			myCamera.enabled = true;
			boatCamera.enabled = false;
			Screen.lockCursor = false;
		}
		if (instructions)
		{
			// Every chart item is placed as an offset from the screen centre. The chart spans x
			// from -214 to +214 and y from -225 to +264. On a 1920x1080 screen, for example, the
			// escape icon lands at (746, 365).
			GUI.Label(new Rect(Screen.width / 2 - 214, Screen.height / 2 - 225, 50, 10), "This Menu - Return to Main Menu\n" +
				" In Game - Pause Game", "escape");
			GUI.DrawTexture(new Rect(Screen.width / 2 - 214, Screen.height / 2 - 175, 64, 64), escapeBtn);
			GUI.Label(new Rect(Screen.width / 2 - 214, Screen.height / 2 - 80, 50, 10), "View Journal", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 - 214, Screen.height / 2 - 55, 64, 64), journalBtn);
			GUI.Label(new Rect(Screen.width / 2 - 15, Screen.height / 2 - 130, 50, 10), "Raise Sail/Accelerate", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 - 32, Screen.height / 2 - 105, 64, 64), forwardBtn);
			GUI.Label(new Rect(Screen.width / 2 + 150, Screen.height / 2 - 80, 50, 10), "Search Area", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 + 150, Screen.height / 2 - 55, 64, 64), searchBtn);
			GUI.Label(new Rect(Screen.width / 2 - 214, Screen.height / 2 + 25, 50, 10), "Turn Left", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 - 214, Screen.height / 2 + 50, 64, 64), leftBtn);
			GUI.Label(new Rect(Screen.width / 2 - 15, Screen.height / 2 - 25, 50, 10), "Lower Sail/Decelerate", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 - 32, Screen.height / 2, 64, 64), slowBtn);
			GUI.Label(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 25, 50, 10), "Turn Right", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 50, 64, 64), rightBtn);
			GUI.Label(new Rect(Screen.width / 2 - 25, Screen.height / 2 + 175, 50, 10), "Boost", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 - 64, Screen.height / 2 + 200, 128, 64), boostBtn);
			GUI.Label(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 175, 50, 10), "Move Camera", "instructions");
			GUI.DrawTexture(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 200, 64, 64), cameraBtn);
		}
	}
	void MainMenu () {
		if (SaveManager.CheckPreviousData ()) {
			// The buttons form a column at the bottom right. Each is 230x65, their tops are 66 px
			// apart, and the right edge sits 30 px from the screen edge. For example, Quit's top
			// is 100 px above the bottom.
			if (GUI.Button (new Rect (Screen.width - 260, Screen.height - 364, 230, 65), "Continue")) {
				Application.LoadLevel ("Dust");
				// Disabling this component stops OnGUI from drawing the menu again while the scene
				// changes.
				enabled = false;
			}
		}
		if (GUI.Button (new Rect (Screen.width - 260, Screen.height - 298, 230, 65), "New Game")) {
			Application.LoadLevel ("Dust");
			// Stored progress is cleared first, and only then is earlier data recorded.
			SaveManager.ClearData ();
			SaveManager.SetPreviousData ();
			enabled = false;
		}
		if (GUI.Button (new Rect (Screen.width - 260, Screen.height - 232, 230, 65), "Instructions")) {
			Instructions();
		}
		if (GUI.Button (new Rect (Screen.width - 260, Screen.height - 166, 230, 65), "Credits")) {
			Credits();
		}
		if (GUI.Button (new Rect (Screen.width - 260, Screen.height - 100, 230, 65), "Quit")) {
			Application.Quit();
		}
	}
	void Credits () {
		mainMenu = false;
		// While this animation plays, OnGUI draws no buttons.
		animation.Play();
	}
	/// <summary>
	/// Unlike the Escape path, the player is touched here only if its singleton exists.
	/// </summary>
	void Instructions() {
		instructions = true;
		if (PlayerController.playerControllerSingleton != null)
		{
			PlayerController.playerControllerSingleton.halted = false;
		}
		cameraFollow.enabled = true;
		cameraController.enabled = true;
		itemSearch.enabled = true;
		boatCamera.enabled = true;
		myCamera.enabled = false;
		Screen.lockCursor = true;
	}
}
