/*
 * Drives the camera's vignette and white-out each frame from the game's condition: fading to white
 * while dying, darkening the edges with boat damage, and easing both back otherwise. Each value
 * moves at a fixed rate per second and is clamped to that case's target, so most changes ease in.
 */
using UnityEngine;

public class DeathEffects : MonoBehaviour {
	Camera myCamera;
	MinimalistVignetting vignette;
	
	float initVignette;
	float blackOutTimer;
	
	float qteVignette = 5;
	float vignetteSpeed = 3;
	
	float whiteOutIntensity = 40;
	float whiteOutSpeed = 5;
	float whiteOutOffset = 0.1f;
	float whiteOutOffsetSpeed = .03f;
	
	float blackOutTime = 2.0f;
	bool enteringLevel = false;
	bool exitingLevel = false;
	
	
	void Start() {
		myCamera = camera;
		vignette = myCamera.GetComponent<MinimalistVignetting>();
		initVignette = vignette.vignetteIntensity;
	}
	
	void Update() {
		if(enteringLevel) {
			
		}
		else if(exitingLevel)
		{
			
		}
		else if(TippedQTE.Dying) {
			// While dying the vignette relaxes to its start value as white-out climbs to 40 at 5
			// per second, about 8 seconds from zero.
			vignette.vignetteIntensity -= vignetteSpeed*Time.deltaTime;
			vignette.vignetteIntensity = Mathf.Max(vignette.vignetteIntensity, initVignette);
			vignette.whiteOutIntensity += whiteOutSpeed*Time.deltaTime;
			vignette.whiteOutIntensity = Mathf.Min(vignette.whiteOutIntensity, whiteOutIntensity);
			vignette.whiteOutOffset += whiteOutOffsetSpeed*Time.deltaTime;
			vignette.whiteOutOffset = Mathf.Min(vignette.whiteOutOffset, whiteOutOffset);
		} else if(BoatDamageController.damageSingleton.DamageLevel > 0) {
			vignette.vignetteIntensity += vignetteSpeed*Time.deltaTime;
			// The cap scales with damage: level 3 allows 5, level 1 about 1.67; if damage drops,
			// the cap snaps the vignette down at once.
			vignette.vignetteIntensity = Mathf.Min(vignette.vignetteIntensity, qteVignette*(BoatDamageController.damageSingleton.DamageLevel/3.0f));
			vignette.whiteOutIntensity -= whiteOutSpeed*Time.deltaTime;
			vignette.whiteOutIntensity = Mathf.Max(vignette.whiteOutIntensity, 0);
			vignette.whiteOutOffset -= whiteOutOffsetSpeed*Time.deltaTime;
			vignette.whiteOutOffset = Mathf.Max(vignette.whiteOutOffset, 0);
		} else {
			// Recovery eases the vignette at 0.8 of the normal rate and the offset at half.
			vignette.vignetteIntensity -= vignetteSpeed*Time.deltaTime*0.8f;
			vignette.vignetteIntensity = Mathf.Max(vignette.vignetteIntensity, initVignette);
			vignette.whiteOutIntensity -= whiteOutSpeed*Time.deltaTime;
			vignette.whiteOutIntensity = Mathf.Max(vignette.whiteOutIntensity, 0);	
			vignette.whiteOutOffset -= whiteOutOffsetSpeed*Time.deltaTime*0.5f;
			vignette.whiteOutOffset = Mathf.Max(vignette.whiteOutOffset, 0);		
		}
	}
}
