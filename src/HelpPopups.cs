/*
 * Shows two kinds of text near the bottom of the screen: an instruction with a button popup at its
 * left end, either timed or kept until removed, and a short item-collected message above it.
 * Update counts each timer down by Time.deltaTime and clears the text when it runs out, and OnGUI
 * draws whatever is still set. The popup graphic goes to PopupUtility with the same rectangle as
 * the text row, so the two line up. Starting any instruction first removes a persistent one, so
 * only one instruction shows at a time.
 */
using UnityEngine;

public class HelpPopups : MonoBehaviour {
	public static HelpPopups popupSingleton;
	
	private const float popupSize = 64f;
	private const float bottomOffset = 100f;
	private const float itemMessageTime = 3f;
	
	public GUIStyle textStyle = new GUIStyle();
	
	private string instructionText = null;
	private float instructionWidth;
	private float instructionTimer;
	private PersistentPopupObject persistentPopup = null;
	/// <summary>
	/// While set, Update skips the instruction countdown, so the text stays until
	/// RemovePersistentInstructions.
	/// </summary>
	private bool persistent = false;
	
	private string itemMessage = null;
	private float itemTimer;
	
	void Awake () {
		popupSingleton = this;
	}
	
	void Start () {
		// With GUILayout unused, Unity skips the layout pass; the fixed rectangles in OnGUI don't
		// need it.
		useGUILayout = false;
	}
	
	void Update () {
		if (instructionText != null && !persistent) {
			instructionTimer -= Time.deltaTime;
			if (instructionTimer <= 0f) {
				instructionText = null;
			}
		}
		if (itemMessage != null) {
			itemTimer -= Time.deltaTime;
			if (itemTimer <= 0f) {
				itemMessage = null;
			}
		}
	}
	
	void OnGUI () {
		if (instructionText != null) {
			Rect popupRect = PopupRect(instructionWidth);
			// The text starts right after the 64-pixel popup square: a width of 300 gives a
			// 236-wide label.
			GUI.Label(new Rect(popupRect.x + popupSize, popupRect.y, instructionWidth - popupSize, popupSize), instructionText, textStyle);
		}
		if (itemMessage != null) {
			// 400 wide and centred, placed 128 pixels above the instruction row's top, which
			// leaves a 64-pixel gap.
			GUI.Label(new Rect((Screen.width - 400f) * 0.5f, Screen.height - bottomOffset - 2f * popupSize, 400f, popupSize), itemMessage, textStyle);
		}
	}
	
	// The button popup sits at the left end of the instruction, the whole width centred at the bottom
	Rect PopupRect (float width) {
		return new Rect((Screen.width - width) * 0.5f, Screen.height - bottomOffset, popupSize, popupSize);
	}
	
	public void ShowInstruction (float seconds, string text, string popupName, float width) {
		// A timed instruction also replaces a persistent one, whose popup is removed here.
		RemovePersistentInstructions();
		instructionText = text;
		instructionWidth = width;
		instructionTimer = seconds;
		PopupUtility.DisplayTimedPopup(PopupRect(width), popupName, seconds);
	}
	
	public void ShowPersistentInstruction (string text, string popupName, float width) {
		RemovePersistentInstructions();
		instructionText = text;
		instructionWidth = width;
		persistent = true;
		persistentPopup = PopupUtility.DisplayPersistentPopup(PopupRect(width), popupName);
	}
	
	public void RemovePersistentInstructions () {
		if (persistentPopup != null) {
			persistentPopup.Remove();
			persistentPopup = null;
		}
		if (persistent) {
			instructionText = null;
			persistent = false;
		}
	}
	
	public void DisplayItemCollected (string message) {
		itemMessage = message;
		itemTimer = itemMessageTime;
	}
}
