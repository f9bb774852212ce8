/*
 * Offers an on-screen panel for AmbientEffectsMan: buttons to set the wind direction, spawn
 * template 0 at a position or under a parent, and nudge the shared strength, plus labels showing
 * the strength and direction.
 */
using UnityEngine;

public class ParticleTest : MonoBehaviour {

	public Vector3 dir;
	public Vector3 pos;

	public AmbientEffectsMan pRef;

	public Transform toParent;

	void OnGUI(){
		if(GUI.Button(new Rect(Screen.width/10,Screen.height/10,Screen.width/5,Screen.height/10),"ChangeWind")){
			pRef.ChangeWindDir(dir);
		}

		if(GUI.Button(new Rect(Screen.width/10,Screen.height*2/10,Screen.width/5,Screen.height/10),"Generate at Position")){
			pRef.SpawnParticle(0, pos);
		}

		if(GUI.Button(new Rect(Screen.width/10,Screen.height*3/10,Screen.width/5,Screen.height/10),"Generate at Parent")){
			pRef.SpawnParticle(0, toParent);
		}

		GUI.Label(new Rect(Screen.width/10,Screen.height*8/20,Screen.width/5,Screen.height/20),"WindStr: "+AmbientEffectsMan.windStr);
		GUI.Label(new Rect(Screen.width/10,Screen.height*9/20,Screen.width/5,Screen.height/20),"WindDir: "+pRef.windDir);

		// Steps of 0.1 go through ChangeWindStr so particles and audio update. While
		// AmbientEffectsMan is not pausing, its own CheckStr keeps easing the strength back toward
		// its target.
		if(GUI.Button(new Rect(Screen.width/10,Screen.height*5/10,Screen.width/5,Screen.height/10),"++windStr")){
			pRef.ChangeWindStr(AmbientEffectsMan.windStr+0.1f);
		}

		if(GUI.Button(new Rect(Screen.width/10,Screen.height*6/10,Screen.width/5,Screen.height/10),"--windStr")){
			pRef.ChangeWindStr(AmbientEffectsMan.windStr-0.1f);
		}
	}
}
