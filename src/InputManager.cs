/*
 * Maps the Button and Axis enums to Unity input along one of two paths, chosen by the static
 * UseKeyboardInput flag. The controller path turns a button into a key code offset from
 * AnyPlayerVal by its enum value, and an axis into an input name made of its enum name plus
 * "_OSX". The keyboard path uses fixed keys and mouse axes. Menu getters read controller and
 * keyboard together, whatever the flag says. In keyboard mode, button A depends on
 * ControllerSwitcher.controllerSwitcherSingleton, so that object must already be set.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	private const int AnyPlayerVal = 330;
	private const int SpecificPlayerVal = 350;
	private const string INPUT_SUFFIX = "_OSX";
	
	/// <summary>
	/// Static and shared by every caller; false selects the controller path.
	/// </summary>
	private static bool useKeyboardInput = false;
	public static bool UseKeyboardInput {
		get { return useKeyboardInput; }
		set { useKeyboardInput = value; }
	}
		
	// Update is called once per frame
	void Update () {
		// Logs each of the 20 codes from AnyPlayerVal to AnyPlayerVal+19 that is held; n matches
		// the Button value that GetButton would check.
		for(int n = 0; n < 20; ++n)
		{
			if (Input.GetKey((KeyCode)(AnyPlayerVal + n)))
				Debug.Log("ButtonVal: " + n + " - " + (KeyCode)(AnyPlayerVal+n));
		}
	}
	
	public static bool GetButton(Button button)
	{
		if (!UseKeyboardInput) {
			// The Button's integer value is the offset; for example, value 2 checks
			// (KeyCode)(330+2).
			return Input.GetKey(((KeyCode)(AnyPlayerVal + (int)button)));
		} else {
			switch (button) {
			case Button.A:
				// Keyboard A is Space in first-person and Up or W otherwise.
				if(ControllerSwitcher.controllerSwitcherSingleton.FirstPersonActive) {
					return Input.GetKey(KeyCode.Space);
				} else {
					return Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
				}
			case Button.B:
				return Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
			case Button.X:
				return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.E);
			case Button.Y:
				return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.Q);
			// In this held-state check, START and other buttons have no keyboard key, so they
			// return false in keyboard mode.
			default:
				return false;
			}
		}
	}

	public static bool GetMenuButton(Button button) {
		// The controller check comes first regardless of the flag, so menus respond to either
		// device.
		if(Input.GetKey((KeyCode)(AnyPlayerVal + (int)button)))
		{
			return true;
		}
		switch (button) {
		case Button.A:
		// A and START both fall through to Return.
		case Button.START:
			return Input.GetKey(KeyCode.Return);
		case Button.B:
			return Input.GetKey(KeyCode.Escape);
		default:
			return false;
		}
	}
	
	public static bool GetButtonDown(Button button){
		if (!UseKeyboardInput) {
			return Input.GetKeyDown((KeyCode)(AnyPlayerVal + (int)button));
		} else {
			switch (button) {
			case Button.A:
				if(ControllerSwitcher.controllerSwitcherSingleton.FirstPersonActive) {
					return Input.GetKeyDown(KeyCode.Space);
				} else {
					return Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W);
				}
			case Button.B:
				return Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S);
			case Button.X:
				return Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.E);
			case Button.Y:
				return Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.Q);
			// Only the down variant maps START to Escape in keyboard mode.
			case Button.START:
				return Input.GetKeyDown(KeyCode.Escape);
			default:
				return false;
			}
		}
	}

	public static bool GetMenuButtonDown(Button button) {
		if(Input.GetKeyDown((KeyCode)(AnyPlayerVal + (int)button)))
			return true;
		switch (button) {
		case Button.A:
		case Button.START:
			return Input.GetKeyDown(KeyCode.Return);
		case Button.B:
			return Input.GetKeyDown(KeyCode.Escape);
		default:
			return false;
		}
	}
	
	public static bool GetButtonUp(Button button){
		if (!UseKeyboardInput) {
			return Input.GetKeyUp((KeyCode)(AnyPlayerVal + (int)button));
		} else {
			switch (button) {
			case Button.A:
				if(ControllerSwitcher.controllerSwitcherSingleton.FirstPersonActive) {
					return Input.GetKeyUp(KeyCode.Space);
				} else {
					return Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W);
				}
			case Button.B:
				return Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S);
			case Button.X:
				return Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.E);
			case Button.Y:
				return Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.Q);
			default:
				return false;
			}
		}
	}
	
	public static float GetAxis(Axis axis){
		if(!useKeyboardInput) {
			// For example, Axis.LeftVertical reads "LeftVertical_OSX", which must exist in the
			// project's input settings.
			return Input.GetAxis(axis.ToString() + INPUT_SUFFIX);
		} else {
			switch (axis) {
			case Axis.LeftHorizontal:
				return Input.GetAxis("Horizontal");
			case Axis.LeftVertical:
				return Input.GetAxis("Vertical");
			case Axis.RightHorizontal:
				return Input.GetAxis("Mouse X");
			case Axis.RightVertical:
				return Input.GetAxis("Mouse Y");
			case Axis.RightTrigger:
				// The keyboard trigger is digital, 1 while Space is held and 0 otherwise; Space
				// also serves as A in first-person.
				return Input.GetKey(KeyCode.Space) ? 1 : 0;
			default:
				return 0;
			}
		}
	}
	
	public static float GetMenuAxis(Axis axis){
		switch (axis) {
		case Axis.LeftHorizontal:
			// Terms are summed without clamping: Right plus a stick fully right gives 2, and Right
			// plus Left gives 0.
			return 	((Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) ? 1 : 0)
					+ ((Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) ? -1 : 0)
					+  Input.GetAxis(axis.ToString() + INPUT_SUFFIX);
		case Axis.LeftVertical:
			return 	((Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))    ?  1 : 0)
					+ ((Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))  ? -1 : 0)
					+  Input.GetAxis(axis.ToString() + INPUT_SUFFIX);
		default:
			// Other axes fall back to raw controller input, with no keyboard mapping.
			return Input.GetAxisRaw(axis.ToString() + INPUT_SUFFIX);
		}
	}
	
	public static float GetAxisRaw(Axis axis){
		if(!useKeyboardInput) {
			// Same mapping as GetAxis but unsmoothed, so keyboard axes jump straight between -1, 0
			// and 1.
			return Input.GetAxisRaw(axis.ToString() + INPUT_SUFFIX);
		} else {
			switch (axis) {
			case Axis.LeftHorizontal:
				return Input.GetAxisRaw("Horizontal");
			case Axis.LeftVertical:
				return Input.GetAxisRaw("Vertical");
			case Axis.RightHorizontal:
				return Input.GetAxisRaw("Mouse X");
			case Axis.RightVertical:
				return Input.GetAxisRaw("Mouse Y");
			case Axis.RightTrigger:
				return Input.GetKey(KeyCode.Space) ? 1 : 0;
			default:
				return 0;
			}
		}
	}
}
