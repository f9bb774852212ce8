/*
 * Chooses the ending at scene start from the dynamite count. The fourPlus objects stay active only
 * with at least four, and the fivePlus objects only with at least five. The voice-over is ending
 * three for five or more, ending two for exactly four, ending one for exactly three, and none
 * below three.
 */
using UnityEngine;

public class MultipleEndings : MonoBehaviour 
{
	public string endingOneName = string.Empty;
	public string endingTwoName = string.Empty;
	public string endingThreeName = string.Empty;
	
	public GameObject fourPlus;
	public GameObject fivePlus;
	
	// Use this for initialization
	void Start () 
	{
		if( Inventory.GetItemCount( ItemType.Dyanmite ) < 4 )
		{
			fourPlus.SetActiveRecursively( false );
		}
		
		if( Inventory.GetItemCount( ItemType.Dyanmite ) < 5 )
		{
			fivePlus.SetActiveRecursively( false );
		}
		
		if( Inventory.GetItemCount( ItemType.Dyanmite ) > 4 )
		{
			AudioManager.PlayClip( VoiceOverFX.source, endingThreeName );
		}
		else if( Inventory.GetItemCount( ItemType.Dyanmite ) > 3 )
		{
			AudioManager.PlayClip( VoiceOverFX.source, endingTwoName );
		}
		else if( Inventory.GetItemCount( ItemType.Dyanmite ) > 2 )
		{
			AudioManager.PlayClip( VoiceOverFX.source, endingOneName );
		}
		
		
		
	}
}
