/*
 * Each DamagePlayer call adds one damage level. Reaching 3 sets the static Dying flag, which
 * blocks further damage, and reloads the current level after reloadDelay seconds of frame time.
 * Awake clears Dying each time the object awakes.
 */
using UnityEngine;
using System.Collections;

public class TippedQTE : MonoBehaviour {
	public static TippedQTE qteSingleton;
	public static bool Dying = false;
	
	public float reloadDelay = 2f;
	
	void Awake () {
		qteSingleton = this;
		Dying = false;
	}
	
	public void DamagePlayer () {
		if (Dying) {
			return;
		}
		BoatDamageController.damageSingleton.DamageLevel++;
		if (BoatDamageController.damageSingleton.DamageLevel >= 3) {
			Dying = true;
			StartCoroutine(ReloadRoutine());
		}
	}
	
	IEnumerator ReloadRoutine () {
		float timer = 0f;
		while (timer < reloadDelay) {
			timer += Time.deltaTime;
			yield return null;
		}
		Application.LoadLevel(Application.loadedLevel);
	}
}
