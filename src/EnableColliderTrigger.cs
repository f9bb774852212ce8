/*
 * Turns on a linked collider once the player touches this trigger, then removes this object.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class EnableColliderTrigger : MonoBehaviour {

	public Collider toEnable;
	
	public void OnTriggerEnter(Collider other)
	{
		if( other.tag == "Player" || other.tag == "OnFootPlayer" )
		{
			toEnable.enabled = true;
			Destroy( this.gameObject );
		}
	}
}
