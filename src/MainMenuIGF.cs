/*
 * Runs the title screen as a state machine in menuState: a six-second splash, a flashing start
 * prompt, the main list, settings and scrolling credits. Update handles input for the current
 * state and OnGUI draws it. Screen fades go through the camera's MinimalistVignetting: setting
 * blackedOut makes Update ease blackOutIntensity toward 1 or 0, and the coroutines set it and wait
 * for near-full black before loading a scene or starting the credits. Stick input becomes single
 * steps through the toggled flags, and the Continue entry appears only when SaveManager reports
 * earlier data.
 */
using UnityEngine;
using System.Collections;

public class MainMenuIGF : MonoBehaviour
{
    public GUIStyle titleStyle, promptStyle, subMenuStyle, subMenuSelectedStyle, 
                    creditsStyle, settingsStyle, selectedSettingsStyle;

    /// <summary>
    /// Index into subMenus; it stays at 1 or above when there is no earlier data, so Continue can
    /// never be chosen.
    /// </summary>
    private int activeSub;
    /// <summary>
    /// Grows by 600 per second in the Main state and is never reset, so the entries slide in only
    /// once.
    /// </summary>
    private float subMenuInterp;

    private MenuState menuState;

    /// <summary>
    /// Edge flags: a stick push acts once and must return inside ±0.5 before it acts again. The up
    /// and down flags are shared by the Main and Settings states.
    /// </summary>
    private bool toggledUp;
    private bool toggledDown;
    private bool toggledLeft;
    private bool toggledRight;

    private Color colorA = new Color ( 0f, 0f, 0f, 0f );
    private Color colorB = new Color ( 0f, 0f, 0f, 1f );

    private string[] subMenus = new string[]
    {
        "Continue",
        "New Game",
        "Settings",
        "Credits",
        "Save + Exit Game"
    };

    public enum MenuState
    {
        Splash,
        Opening,
        Main,
        Settings,
        Credits,
        Play,
        Quit
    }

    /// <summary>
    /// Change in intensity per second, so a full fade between clear and black takes two seconds.
    /// </summary>
    private float fadeSpeed = 0.5f;

    private float splashTimer;
    private const float splashTime = 6f;
    private const float splashFadeTime = 1f;
    /// <summary>
    /// Delay before the splash starts fading in; see the alpha math in OnGUI.
    /// </summary>
    private const float splashStartOffset = 0.5f;

    public Texture2D splashTexture;

    private MinimalistVignetting cameraFade;
    private bool blackedOut;
    
    private float creditsPos;
    /// <summary>
    /// Pixel height of the credits label; scrolling ends once it has moved this far plus the screen
    /// height.
    /// </summary>
    private const float creditsHeight = 2300f;
    private const float creditsSpeed = 60f;

    private int selectedSetting;
    /// <summary>
    /// Index of the last settings row, Return to Main, rather than a count of the adjustable
    /// settings.
    /// </summary>
    private const int maxSettings = 5;

    private const float flashSpeed = 0.5f;

    public AudioSource musicSource;

    void Start()
    {
        SailBody.sailBodySingleton.ForceSailFullUp();

        cameraFade = Camera.main.GetComponent<MinimalistVignetting>();

        // Starts fully black, and setting blackedOut below keeps it there through the splash.
        cameraFade.blackOutIntensity = 1f;

        if (musicSource != null)
            musicSource.time = 10f;

        // Without earlier data the cursor starts on New Game, because Continue is hidden.
        if (!SaveManager.CheckPreviousData())
            activeSub = 1;

        // Loads the stored settings before the settings screen can show or change them.
        SaveManager.LoadSettings();

        blackedOut = true;
    }

    void Update()
    {
        // Eases toward the target at 0.5 per second and clamps at 0 or 1, so the coroutines' wait
        // for 0.99 is always reached.
        if (!blackedOut && cameraFade.blackOutIntensity > 0f)
            cameraFade.blackOutIntensity = Mathf.Max(cameraFade.blackOutIntensity - Time.deltaTime * fadeSpeed, 0f);
        else if (blackedOut && cameraFade.blackOutIntensity < 1f)
            cameraFade.blackOutIntensity = Mathf.Min(cameraFade.blackOutIntensity + Time.deltaTime * fadeSpeed, 1f);

        switch (menuState)
        {
            case MenuState.Splash:
                {
                    splashTimer += Time.deltaTime;

                    // After six seconds the scene starts fading in under the opening prompt.
                    if (splashTimer >= splashTime)
                    {
                        menuState = MenuState.Opening;
                        blackedOut = false;
                    }
                }
                break;
            case MenuState.Opening: // Opening statement
                {
                    // The player controller is on only while the opening screen shows. Starting
                    // switches it off, and pressing B in the main list turns it back on through
                    // this check.
                    if (!PlayerController.playerControllerSingleton.controllerActive)
                    {
                        PlayerController.playerControllerSingleton.controllerActive = true;
                    }

                    // PingPong over length 1 at half speed takes the prompt alpha from 0 to 1 in
                    // two seconds and back in two more.
                    promptStyle.normal.textColor = Color.Lerp(colorA, colorB, Mathf.PingPong(Time.time * flashSpeed, 1f));

                    if (InputManager.GetMenuButtonDown(Button.START))
                    {
                        promptStyle.normal.textColor = Color.black;
                        menuState = MenuState.Main;
                        PlayerController.playerControllerSingleton.controllerActive = false;
                    }
                }
                break;
            case MenuState.Main: // Main Menu
                {
                    subMenuInterp += Time.deltaTime * 600f;

                    if (InputManager.GetMenuAxis(Axis.LeftVertical) > 0.5f)
                    {
                        if (!toggledUp)
                        {
                            toggledUp = true;
                            // Decrements, then clamps. The lowest index is 0 with earlier data and
                            // 1 without, so pushing up from New Game stays put when Continue is
                            // hidden.
                            activeSub = Mathf.Clamp(--activeSub, (SaveManager.CheckPreviousData() ? 0 : 1), subMenus.Length - 1);
                        }
                    }
                    else
                    {
                        toggledUp = false;
                    }

                    if (InputManager.GetMenuAxis(Axis.LeftVertical) < -0.5f)
                    {
                        if (!toggledDown)
                        {
                            toggledDown = true;
                            activeSub = Mathf.Clamp(++activeSub, (SaveManager.CheckPreviousData() ? 0 : 1), subMenus.Length - 1);
                        }
                    }
                    else
                    {
                        toggledDown = false;
                    }

                    if (InputManager.GetMenuButtonDown(Button.B))
                    {
                        menuState = MenuState.Opening;
                    }

                    if (InputManager.GetMenuButtonDown(Button.A))
                    {
                        switch (activeSub)
                        {
                            case 0: // Continue
                                {
                                    // Fades to black, then loads the scene index kept in the save.
                                    // Play has no input handling, so the menu goes idle meanwhile.
                                    StartCoroutine(LoadLevelRoutine(SaveManager.GetSceneIndex()));
                                    menuState = MenuState.Play;
                                }
                                break;
                            case 1: // New Game
                                {
                                    StartCoroutine(LoadLevelRoutine("Village"));
                                    SaveManager.ClearData();
                                    SaveManager.SetPreviousData();
                                    menuState = MenuState.Play;
                                }
                                break;
                            case 2: // Settings
                                menuState = MenuState.Settings;
                                break;
                            case 3: // Credits
                                menuState = MenuState.Credits;
                                // The coroutine fades out, scrolls the text and returns to Main.
                                // Update has no Credits case, so menu input is ignored meanwhile.
                                StartCoroutine(ScrollCreditsRoutine());
                                break;
                            case 4: // Quit Game
                                Application.Quit();
                                break;
                        }
                    }
                }
                break;
            case MenuState.Settings: // Settings
                {
                    if (InputManager.GetMenuAxis(Axis.LeftVertical) > 0.5f)
                    {
                        if (!toggledUp)
                        {
                            toggledUp = true;
                            // Range 0 to maxSettings, where 5 is the Return to Main row.
                            selectedSetting = Mathf.Clamp(--selectedSetting, 0, maxSettings);
                        }
                    }
                    else
                    {
                        toggledUp = false;
                    }

                    if (InputManager.GetMenuAxis(Axis.LeftVertical) < -0.5f)
                    {
                        if (!toggledDown)
                        {
                            toggledDown = true;
                            selectedSetting = Mathf.Clamp(++selectedSetting, 0, maxSettings);
                        }
                    }
                    else
                    {
                        toggledDown = false;
                    }

                    if (InputManager.GetMenuAxis(Axis.LeftHorizontal) < -0.5f)
                    {
                        if (!toggledLeft)
                        {
                            // One step per push for the discrete settings: control and fullscreen
                            // flip whichever way is pushed, and quality steps down but not below
                            // 0.
                            switch (selectedSetting)
                            {
                                case 0: InputManager.UseKeyboardInput = !InputManager.UseKeyboardInput; break;
                                case 1: QualitySettings.currentLevel = (int)QualitySettings.currentLevel > 0 ? QualitySettings.currentLevel - 1 : QualitySettings.currentLevel; break;
                                case 2: Screen.fullScreen = !Screen.fullScreen; break;
                            }

                            toggledLeft = true;
                        }
                    
                        // Volume changes every frame the stick is held, outside the edge check.
                        // The axis is negative here, so a full push lowers the volume by 0.25 per
                        // second, 25 points on the percent display.
                        switch (selectedSetting)
                        {
                            case 3: PauseMenu.MusicVolume += Time.deltaTime * InputManager.GetMenuAxis( Axis.LeftHorizontal ) * 0.25f; break;
                            case 4: PauseMenu.SFXVolume += Time.deltaTime * InputManager.GetMenuAxis( Axis.LeftHorizontal ) * 0.25f; break;
                        }
                    }
                    else
                    {
                        toggledLeft = false;
                    }

                    if (InputManager.GetMenuAxis(Axis.LeftHorizontal) > 0.5f)
                    {
                        if(!toggledRight)
                        {
                            switch (selectedSetting)
                            {
                                case 0: InputManager.UseKeyboardInput = !InputManager.UseKeyboardInput; break;
                                // Steps quality up, stopping at QualityLevel.Fantastic.
                                case 1: QualitySettings.currentLevel = (int)QualitySettings.currentLevel < (int)QualityLevel.Fantastic ? QualitySettings.currentLevel + 1 : QualitySettings.currentLevel; break;
                                case 2: Screen.fullScreen = !Screen.fullScreen; break;
                            }

                            toggledRight = true;
                        }
                    
                        switch (selectedSetting)
                        {
                            case 3: PauseMenu.MusicVolume += Time.deltaTime * InputManager.GetMenuAxis( Axis.LeftHorizontal ) * 0.25f; break;
                            case 4: PauseMenu.SFXVolume += Time.deltaTime * InputManager.GetMenuAxis( Axis.LeftHorizontal ) * 0.25f; break;
                        }
                    }
                    else
                    {
                        toggledRight = false;
                    }

                    if (InputManager.GetMenuButtonDown(Button.A))
                        if (selectedSetting == maxSettings)
                        {
                            SaveManager.SaveSettings();
                            menuState = MenuState.Main;
                        }

                    if (InputManager.GetMenuButtonDown(Button.B))
                    {
                        SaveManager.SaveSettings();
                        menuState = MenuState.Main;
                    }
                }
                break;
            case MenuState.Play: // Start the game already
                {

                }
                break;
        }
    }

    void OnGUI()
    {
        switch (menuState)
        {
            // Mathf.Lerp clamps the alpha. Before 1.5 s it is (timer - 0.5) / 1, rising from 0 at
            // 0.5 s to 1 at 1.5 s. After that it is 1 - (timer - 5) / 1, holding 1 until 5 s and
            // reaching 0 at 6 s, when the state changes. Subtraction binds before the shift, so
            // the texture is centered: an 800-wide texture on a 1920-wide screen starts at x =
            // 560.
            case MenuState.Splash:
                {
                    // Adjust GUI color to show fading
                    if (splashTimer < 1.5f)
                        GUI.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, (splashTimer - splashStartOffset) / splashFadeTime));
                    else
                        GUI.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, 1f - (splashTimer - (splashTime - 1f)) / splashFadeTime));

                    // And draw the splash texture
                    GUI.DrawTexture(new Rect(Screen.width - splashTexture.width >> 1, Screen.height - splashTexture.height >> 1, splashTexture.width, splashTexture.height), splashTexture);

                    // Reset GUI color
                    GUI.color = Color.white;
                }
                break;
            case MenuState.Opening:
                {
                    // Screen.width >> 1 halves the width, so the 400-wide title is centered.
                    GUI.Label(new Rect((Screen.width >> 1) - 200, 35f, 400f, 300f), "Dust", titleStyle);
                    GUI.Label(new Rect((Screen.width >> 1) - 200, Screen.height - (Screen.height >> 2), 400f, 300f), "Press Start / Enter", promptStyle);
                }
                break;
            case MenuState.Main: // Main Menu
                {
                    GUI.Label(new Rect((Screen.width >> 1) - 200, 35f, 400f, 300f), "Dust", titleStyle);

                    for (int i = 0; i < subMenus.Length; ++i)
                    {
                        // Without earlier data Continue is skipped, leaving its row empty rather
                        // than moving the others up.
                        if (i == 0 && !SaveManager.CheckPreviousData())
                            continue;
                        // Entry i starts 300 + 100·i pixels to the right, and the offset shrinks
                        // at 600 per second. Entry 4 settles after 700 / 600 ≈ 1.17 s, so the list
                        // slides in one entry after another.
                        float interp = Mathf.Max((300f + 100f * i) - subMenuInterp, 0f);

                        if (i == activeSub)
                        {
                            GUI.Label(new Rect(Screen.width - 400 + interp, Screen.height - 425 + (i * 75), 400f, 400f), subMenus[i], subMenuSelectedStyle);
                        }
                        else
                        {
                            GUI.Label(new Rect(Screen.width - 400 + interp, Screen.height - 425 + (i * 75), 400f, 400f), subMenus[i], subMenuStyle);
                        }
                    }
                }
                break;
            case MenuState.Settings: // Settings
                {
                    GUI.Label(new Rect((Screen.width >> 1) - 200, 35f, 400f, 300f), "Settings", titleStyle);

                    // Each row draws its label, its current value and, when selected, arrows on
                    // either side of the value. Rows sit 60 pixels apart, and the selected row
                    // uses selectedSettingsStyle.
                    GUI.Label(new Rect(Screen.width - 500, Screen.height - 400, 400f, 400f), "Control: ", selectedSetting == 0 ? selectedSettingsStyle : settingsStyle);
                    GUI.Label(new Rect(Screen.width - 250, Screen.height - 400, 400f, 400f), InputManager.UseKeyboardInput ? "Keyboard" : "Xbox 360", selectedSetting == 0 ? selectedSettingsStyle : settingsStyle);
                    if ((selectedSetting == 0))
                    {
                        GUI.Label(new Rect(Screen.width - 275, Screen.height - 400, 400f, 400f), "<", selectedSettingsStyle);
                        GUI.Label(new Rect(Screen.width - 100, Screen.height - 400, 400f, 400f), ">", selectedSettingsStyle);
                    }
                    GUI.Label(new Rect(Screen.width - 500, Screen.height - 340, 400f, 400f), "Quality: ", selectedSetting == 1 ? selectedSettingsStyle : settingsStyle);
                    GUI.Label(new Rect(Screen.width - 250, Screen.height - 340, 400f, 400f), QualitySettings.currentLevel.ToString(), selectedSetting == 1 ? selectedSettingsStyle : settingsStyle);
                    if ((selectedSetting == 1))
                    {
                        GUI.Label(new Rect(Screen.width - 275, Screen.height - 340, 400f, 400f), "<", selectedSettingsStyle);
                        GUI.Label(new Rect(Screen.width - 100, Screen.height - 340, 400f, 400f), ">", selectedSettingsStyle);
                    }
                    GUI.Label(new Rect(Screen.width - 500, Screen.height - 280, 400f, 400f), "Fullscreen: ", selectedSetting == 2 ? selectedSettingsStyle : settingsStyle);
                    GUI.Label(new Rect(Screen.width - 250, Screen.height - 280, 400f, 400f), Screen.fullScreen ? "On" : "Off", selectedSetting == 2 ? selectedSettingsStyle : settingsStyle);
                    if ((selectedSetting == 2))
                    {
                        GUI.Label(new Rect(Screen.width - 275, Screen.height - 280, 400f, 400f), "<", selectedSettingsStyle);
                        GUI.Label(new Rect(Screen.width - 100, Screen.height - 280, 400f, 400f), ">", selectedSettingsStyle);
                    }
                    GUI.Label(new Rect(Screen.width - 500, Screen.height - 220, 400f, 400f), "Music: ", selectedSetting == 3 ? selectedSettingsStyle : settingsStyle);
                    // Volume shows as a whole percentage, truncated by the int cast.
                    GUI.Label(new Rect(Screen.width - 250, Screen.height - 220, 400f, 400f), (int)(PauseMenu.MusicVolume * 100f) + "%", selectedSetting == 3 ? selectedSettingsStyle : settingsStyle);
                    if ((selectedSetting == 3))
                    {
                        GUI.Label(new Rect(Screen.width - 275, Screen.height - 220, 400f, 400f), "<", selectedSettingsStyle);
                        GUI.Label(new Rect(Screen.width - 100, Screen.height - 220, 400f, 400f), ">", selectedSettingsStyle);
                    }
                    GUI.Label(new Rect(Screen.width - 500, Screen.height - 160, 400f, 400f), "SFX: ", selectedSetting == 4 ? selectedSettingsStyle : settingsStyle);
                    GUI.Label(new Rect(Screen.width - 250, Screen.height - 160, 400f, 400f), (int)(PauseMenu.SFXVolume * 100f) + "%", selectedSetting == 4 ? selectedSettingsStyle : settingsStyle);
                    if ((selectedSetting == 4))
                    {
                        GUI.Label(new Rect(Screen.width - 275, Screen.height - 160, 400f, 400f), "<", selectedSettingsStyle);
                        GUI.Label(new Rect(Screen.width - 100, Screen.height - 160, 400f, 400f), ">", selectedSettingsStyle);
                    }
                    GUI.Label(new Rect(Screen.width - 500, Screen.height - 100, 400f, 400f), "Return to Main", selectedSetting == maxSettings ? selectedSettingsStyle : settingsStyle);
                }
                break;
            case MenuState.Credits: // Credits
                {
                    // Credits appear only once the screen is almost fully black, the same
                    // threshold the coroutine waits for.
                    if (cameraFade.blackOutIntensity > 0.99f)
                    {
                        // The label top sits at Screen.height - creditsPos, so the text enters at
                        // the bottom edge and moves up as creditsPos grows.
                        GUI.Label(new Rect((Screen.width >> 1) - 450, Screen.height - creditsPos, 900f, creditsHeight),
@"Team Dust

Design:
Sam Porter
Chris Walden
Lee Harmon

Programming:
Pat Quinley
Robin Teague
Casey Brandt
Morgan Eastley

Art:
Chris Walden
Dana Whitfield
Jesse Carrow

Sound Effects:
Sam Porter

Music Composed By:
Taylor Brennick


Special Thanks:
Professor Kim Ashdown
Jamie Rowell
Drew Kessler
Avery + Quinn Lomax
Unity Technologies
Michigan State University
Savannah College of Art and Design
Northwestern University

Music:
MIDI Arrangement and Orchestrated by Taylor Brennick

Musicians:
Riley Stanfield - Oboe
Sidney Marlowe - Viola",
creditsStyle);
                    }
                }
                break;
        }
    }

    IEnumerator LoadLevelRoutine(string levelName)
    {
        blackedOut = true;

        // Waits one frame at a time until Update has faded nearly to black, about two seconds from
        // a clear screen, then starts loading.
        while (cameraFade.blackOutIntensity < 0.99f)
        {
            yield return null;
        }

        Application.LoadLevelAsync(levelName);
    }

    /// <summary>
    /// Same as above, but loads by build index.
    /// </summary>
    IEnumerator LoadLevelRoutine(int levelIndex)
    {
        blackedOut = true;

        while (cameraFade.blackOutIntensity < 0.99f)
        {
            yield return null;
        }

        Application.LoadLevelAsync(levelIndex);
    }

    IEnumerator ScrollCreditsRoutine()
    {
        creditsPos = 0f;

        blackedOut = true;

        while (cameraFade.blackOutIntensity < 0.99f)
        {
            yield return null;
        }

        // Scrolls at 60 pixels per second, six times faster while A is held. On a 1080-pixel
        // screen the run covers 3380 pixels, about 56 seconds at normal speed.
        while (creditsPos < Screen.height + creditsHeight)
        {
            if (InputManager.GetMenuButton(Button.A))
            {
                creditsPos += Time.deltaTime * (creditsSpeed * 6f);
            }
            else
            {
                creditsPos += Time.deltaTime * creditsSpeed;
            }

            yield return null;
        }

        // Back to the main list, with the scene fading in again.
        menuState = MenuState.Main;
        blackedOut = false;
    }
}
