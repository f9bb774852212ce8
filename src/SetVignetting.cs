/*
 * Overwrites the vignette's black-out and intensity every frame; intensity is 0.375 plus the
 * offset, so 0.125 gives 0.5.
 */
using UnityEngine;

public class SetVignetting : MonoBehaviour {
	const float initVignette = 0.375f;
	public MinimalistVignetting minimalistVignetting;
	
	public float vignetteIntesityOffset;
	public float blackOutIntensity;
	
	void Update() {
		minimalistVignetting.blackOutIntensity = blackOutIntensity;
		minimalistVignetting.vignetteIntensity = initVignette + vignetteIntesityOffset;
		
	}
}
