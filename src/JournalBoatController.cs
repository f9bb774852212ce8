/*
 * Lets the player page through the journal from the boat with the left stick while Active. Setting
 * Active calls the page manager only on a real change, and opening marks hasBeenOpened.
 */
using UnityEngine;

public class JournalBoatController : MonoBehaviour {
	public static JournalBoatController journalBoatSingleton;
	
	public JournalPageManager journalPageManager;
	public bool hasBeenOpened = false;
	
	private bool active = false;
	bool toggledLeft = false;
	bool toggledRight = false;
	
	public bool Active {
		get { return active; }
		set {
			if (value && !active) {
				journalPageManager.OpenJournal();
				hasBeenOpened = true;
			} else if (!value && active) {
				journalPageManager.CloseJournal();
			}
			active = value;
		}
	}
	
	void Awake () {
		journalBoatSingleton = this;
	}
	
	void Update () {
		if (!active) {
			return;
		}
		if (InputManager.GetAxis(Axis.LeftHorizontal) > 0.5f) {
			// The latch makes one push past 0.5 turn one page; it re-arms only when the stick
			// returns, and the index check stops paging past the last page.
			if (!toggledRight && journalPageManager.pIndex + 1 < journalPageManager.jPages.Length) {
				toggledRight = true;
				journalPageManager.PageRight();
			}
		} else {
			toggledRight = false;
		}
		if (InputManager.GetAxis(Axis.LeftHorizontal) < -0.5f) {
			if (!toggledLeft && journalPageManager.pIndex > 0) {
				toggledLeft = true;
				journalPageManager.PageLeft();
			}
		} else {
			toggledLeft = false;
		}
	}
}
