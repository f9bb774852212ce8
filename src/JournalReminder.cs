/*
 * After the named cutscene has played, shows a journal hint every waitTime seconds. It stops by
 * removing only this component once the item is held or either journal has been opened.
 */
using UnityEngine;

public class JournalReminder : MonoBehaviour {
	
	public ItemType itemType;
	public string cutSceneName = string.Empty;
	private const float waitTime = 51.3f;
	private float timer = 0.0f;
	private bool journalViewed = false;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( Inventory.GetItemCount( itemType ) > 0 )
		{
			Destroy (this);
		}
		
		if( SaveManager.CheckCutscene( cutSceneName ) )
		{
			if( OnFootJournal.onFootJournalSingleton.hasBeenOpened || JournalBoatController.journalBoatSingleton.hasBeenOpened )
			{
				Destroy (this);
			}
			
			// The timer starts at zero, so the first hint waits the full interval.
			if( timer > waitTime )
			{
				timer = 0.0f;
				HelpPopups.popupSingleton.ShowInstruction( 6.0f, "View Journal", "PressY", 425 );
			}
			timer += Time.deltaTime;
		}
	}
}
