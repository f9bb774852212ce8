/*
 * Holds the boat's damage level, clamped to 0–3, so DamageLevel++ at 3 stays 3; the last awoken
 * instance is damageSingleton.
 */
using UnityEngine;

public class BoatDamageController : MonoBehaviour {
	public static BoatDamageController damageSingleton;
	
	private int damageLevel = 0;
	public int DamageLevel {
		get { return damageLevel; }
		set { damageLevel = Mathf.Clamp(value, 0, 3); }
	}
	
	void Awake () {
		damageSingleton = this;
	}
}
