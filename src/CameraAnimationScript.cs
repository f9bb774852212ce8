/*
 * Forwards animation-event calls to the journal manager to open or close it.
 */
using UnityEngine;

public class CameraAnimationScript : MonoBehaviour
{
	public JournalPageManager jRef;
	
	public void SendJournalOpen()
	{
		jRef.OpenJournal();
	}
	
	public void SendJournalClose()
	{
		jRef.CloseJournal();
	}
}
