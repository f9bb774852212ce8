/*
 * Runs the pause menu. The START button toggles it in any scene except build index 0; opening it
 * nearly freezes time, shows the cursor and enables a blur effect. The left stick moves a
 * highlight through four options, or through three rows on the settings page, where holding left
 * or right changes music or effects volume. Button A confirms the highlighted entry. OnGUI only
 * draws the state that Update has chosen.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	/// <summary>
	/// These counts must match the rows drawn in OnGUI and the cases handled in Update.
	/// </summary>
	private const int numOptions = 4;
	private const int numSetings = 3;
	
	//Variables
	public static PauseMenu pauseMenuSingleton;
	
	public GUISkin gskin;
	public GUIStyle optionStyle;
	public GUIStyle selectedStyle;
	public GUIStyle settingStyle;
	public GUIStyle selectedSettingStyle;
	
	public bool pauseVisible = false;
	
	public Texture backgroundImage;
	
	private BlurEffect blurEffect;
	
	private int selectedOption = 0;
	private bool inSettings = false;
	private int selectedSetting = 0;
	
	/// <summary>
	/// Volumes are stored as percentages from 0 to 100; the properties convert them, so 90 reads as
	/// 0.9.
	/// </summary>
	public static float musicVolume = 90.0F;
	public static float sfxVolume = 90.0F;
	private static float cameraSensitivity = 50.0f;
	
	public static float MusicVolume {
		get {
			return musicVolume * 0.01F;
		}
		set {
			// The setter takes a fraction and clamps the result, so setting 1.2 stores 100 and
			// setting -0.1 stores 0.
			musicVolume = Mathf.Clamp(value * 100F, 0, 100);
		}
	}
	
	public static float SFXVolume {
		get {
			return sfxVolume * 0.01F;
		}
		set {
			sfxVolume = Mathf.Clamp(value * 100F, 0, 100);
		}
	}
	
	public static float CameraSensitivity {
		get {
			return cameraSensitivity * 0.01f;
		}
	}
	
	/// <summary>
	/// These latches make a held stick move the highlight one row per push, not one row per frame.
	/// </summary>
	bool toggledUp = false;
	bool toggledDown = false;
	
	void Awake () {
		pauseMenuSingleton = this;
	}
	
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		blurEffect = GetComponent<BlurEffect>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!pauseVisible && Screen.showCursor) {
			Screen.showCursor = false;
		} else if (pauseVisible && !Screen.showCursor) {
			Screen.showCursor = true;
		}
		if (InputManager.GetButtonDown(Button.START) && Application.loadedLevel > 0) {
	 		if (!pauseVisible) {
				pauseVisible = true;
				selectedOption = 0;
				inSettings = false;
				// The time scale is tiny but not zero. Time.deltaTime stays non-zero, so the
				// volume code below can scale it back up to real time, and popups that divide by
				// Time.timeScale can do the same.
				Time.timeScale = 0.000001f;
	 		} else if (pauseVisible) {
				pauseVisible = false;
				Time.timeScale = 1;
			}
			// The cursor is locked while playing and released while the menu is open.
			Screen.lockCursor = !pauseVisible;
	 	}
		if (pauseVisible) {
			if (InputManager.GetMenuAxis(Axis.LeftVertical) > 0.5F) {
				if (!toggledUp) {
					toggledUp = true;
					if (!inSettings) {
						// Pre-decrement, then clamp, so pressing up on row 0 leaves the highlight
						// at 0.
						selectedOption = Mathf.Clamp(--selectedOption, 0, numOptions - 1);
					} else {
						selectedSetting = Mathf.Clamp(--selectedSetting, 0, numSetings - 1);
					}
				}
			} else {
				toggledUp = false;
			}
			if (InputManager.GetMenuAxis(Axis.LeftVertical) < -0.5F) {
				if (!toggledDown) {
					toggledDown = true;
					if (!inSettings) {
						selectedOption = Mathf.Clamp(++selectedOption, 0, numOptions -1);
					} else {
						selectedSetting = Mathf.Clamp(++selectedSetting, 0, numSetings - 1);
					}
				}
			} else {
				toggledDown = false;
			}
			// A 0.5 dead zone ignores small stick drift.
			if (inSettings && (InputManager.GetMenuAxis(Axis.LeftHorizontal) < -0.5F || InputManager.GetMenuAxis(Axis.LeftHorizontal) > 0.5F)) {
				switch (selectedSetting) {
					case 0:
						// Scaling by 1000000 undoes the 0.000001 time scale. At 60 fps with the
						// stick fully right, the step is 1/60 × 0.2 ≈ 0.0033 per frame, or about
						// 20 percentage points per second.
						MusicVolume += Time.deltaTime * 1000000F * InputManager.GetMenuAxis(Axis.LeftHorizontal) * 0.2f;
						break;
					case 1:
						SFXVolume += Time.deltaTime * 1000000F * InputManager.GetMenuAxis(Axis.LeftHorizontal) * 0.2f;
						break;
					default:
						break;
				}
			}
			if (InputManager.GetMenuButtonDown(Button.A)) {
				if (!inSettings) {
					switch (selectedOption) {
						case 0:
							Time.timeScale = 1;
							pauseVisible = false;
							Screen.lockCursor = true;
							break;
						case 1:
							// Entering settings highlights Back, row 2, first.
							selectedSetting = 2;
							inSettings = true;
							break;
						case 2:
							pauseVisible = false;
							// Time.timeScale is global and is not reset by a scene load, so it
							// must be restored before LoadLevel.
							Time.timeScale = 1;
							Application.LoadLevel(0);
							break;
						case 3:
							Application.Quit();
							break;
						default:
							break;
					}
				} else {
					switch (selectedSetting) {
						// Rows 0 and 1 respond only to the horizontal stick; A acts only on Back.
						case 2:
							inSettings = false;
							break;
						default:
							break;
					}
				}
			}
		}
		// This requires a BlurEffect component on the same GameObject, fetched in Start.
		blurEffect.enabled = pauseVisible;
	}
	
	void OnGUI () {
		GUI.skin = gskin;
		if (pauseVisible) {
			GUI.DrawTexture(new Rect(Screen.width/2 - 256, Screen.height/2 - 256, 512, 512), backgroundImage);
			GUI.Label(new Rect(Screen.width/2 - 125, Screen.height/2-200, 100, 30), "Game Paused", "paused");
			if (!inSettings) {
				GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2-120, 200, 50), "Resume", (selectedOption == 0 ? selectedStyle : optionStyle));
				GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2-50, 200, 50), "Settings", (selectedOption == 1 ? selectedStyle : optionStyle));
				GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2+20, 200, 50), "Main Menu", (selectedOption == 2 ? selectedStyle : optionStyle));
				GUI.Label(new Rect(Screen.width/2 - 200, Screen.height/2+90, 400, 50), "Save + Exit Game", (selectedOption == 3 ? selectedStyle : optionStyle));
	        } else {
				// The (int) cast truncates, so 89.9 shows as 89%.
				GUI.Label(new Rect(Screen.width/2 - 150, Screen.height/2 - 120, 320, 50), "Music Volume - " + (int)musicVolume + "%", (selectedSetting == 0 ? selectedSettingStyle : settingStyle));
				GUI.Label(new Rect(Screen.width/2 - 150, Screen.height/2 - 50, 320, 50), "SFX Volume -   " + (int)sfxVolume + "%", (selectedSetting == 1 ? selectedSettingStyle : settingStyle));
				GUI.Label(new Rect(Screen.width/2 - 100, Screen.height/2 + 20, 200, 50), "Back", (selectedSetting == 2 ? selectedStyle : optionStyle));
			}
		}
	}
}
