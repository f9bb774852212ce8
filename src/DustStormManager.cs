/*
 * Switches the attached particle emitter between storm and lull phases of random length: 8–16 s of
 * storm, 5–10 s of lull. Each frame adds the frame time to the active phase's timer, and once that
 * timer passes its drawn length the other phase starts with a reset timer and a new length.
 * stormOn starts false, so a lull comes first.
 */
using UnityEngine;

public class DustStormManager : MonoBehaviour {
	
	private const float minStormTime = 8;
	private const float maxStormTime = 16;
	private const float minLullTime = 5;
	private const float maxLullTime = 10;
	ParticleEmitter dustStormEmitter;
	float stormTimer;
	float lullTimer;
	bool stormOn;
	
	float stormTime = 10;
	float lullTime = 5;
	
	// Use this for initialization
	void Start () {
		dustStormEmitter = particleEmitter;
		// These draws replace the field defaults, so the first lull takes 5–10 s rather than 5.
		stormTime = Random.Range(minStormTime, maxStormTime);
		lullTime = Random.Range(minLullTime, maxLullTime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(stormOn)
		{
			dustStormEmitter.emit = true;
			stormTimer += Time.deltaTime;
			if(stormTimer > stormTime)
			{
				lullTimer = 0;
				lullTime = Random.Range(minLullTime, maxLullTime);
				stormOn = false;
			}
		}
		else
		{
			dustStormEmitter.emit = false;
			lullTimer += Time.deltaTime;
			if(lullTimer > lullTime)
			{
				stormTimer = 0;
				stormTime = Random.Range(minStormTime, maxStormTime);
				stormOn = true;
			}
		}
	}
}
