/*
 * Drives ambient wind effects, meaning a set of spawned particle emitters and a pool of
 * looping-sound objects whose settings follow a wind direction and a shared wind strength. Each
 * frame, Update copies the direction from WindManager and then runs CheckStr. CheckStr randomly
 * picks a new strength target, eases toward it, or pauses. Every strength change goes through
 * ChangeWindStr, which re-applies direction, emission, growth and force to every entry in pList
 * and resizes aList. Spawned emitters copy their tuning from a template in pTypes and join pList,
 * so later wind changes reach them too.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmbientEffectsMan : MonoBehaviour {

	public Vector3 windDir;
	/// <summary>
	/// Static, so every instance and other classes read and write one shared strength; CheckStr
	/// moves toward strTarget from this value.
	/// </summary>
	public static float windStr;
	public float strTarget;

	/// <summary>
	/// Strength bounds as (min, max); CheckStr only steps up or down when the step cannot cross
	/// them.
	/// </summary>
	public Vector2 strRange;
	public Vector2 strRandRange;
	public float strTime;
	private float strTimePassed = 0f;
	/// <summary>
	/// True while CheckStr holds the strength still for strTime seconds instead of moving to a new
	/// target.
	/// </summary>
	public bool waitFlag = false;

	public GameObject audioGO;

	public GameObject parentGO;

	/// <summary>
	/// Live spawned emitters, each carrying its own copy of template tuning; ChangeWindDir and
	/// ChangeWindStr update every entry here.
	/// </summary>
	public List<PESpawn> pList = new List<PESpawn>();

	public List<AudioSource> aList = new List<AudioSource>();

	[System.Serializable]
	public class PESpawn{
		public GameObject peGO;
		public ParticleEmitter peRef;
		public ParticleAnimator paRef;
		public float dirBase;
		public Vector3 vMult;
		public bool onlyF;
		public Vector3 fMult;
		public Vector3 fBase;
		public float emMult;
		public Vector2 emBase;
		public float enMult;
		public Vector2 enBase;
		public float growMult;
		public float growBase;
	}

	/// <summary>
	/// Templates indexed by the SpawnParticle overloads; their peGO is the prefab to instantiate.
	/// </summary>
	public PESpawn[] pTypes;
	public AudioClip[] aTypes;
	public float volumeBase = 0.5f;


	public void Update (){
		CheckWind ();
		CheckStr ();
	}

	public void Start(){
		// Applies the current shared strength once at startup so the particles and the audio count
		// match it before CheckStr starts changing it.
		ChangeWindStr (windStr);
	}

	//Resets all particles to force push direction
	public void ChangeWindDir (Vector3 newDir){
		windDir = newDir;
		foreach (PESpawn p in pList){
			if(!p.onlyF){
				// The world-space wind vector is turned into the emitter's local space, so rotated
				// emitters still push particles along the wind.
				p.peRef.localVelocity = p.peGO.transform.InverseTransformDirection(Vector3.Scale(windDir,p.vMult)*windStr*p.dirBase);
			}
			// Force here is not scaled by strength; when called from ChangeWindStr it is
			// overwritten just below with the scaled value.
			p.paRef.force = Vector3.Scale(windDir,Vector3.Scale(p.fMult,p.fBase));
		}
	}

	//Changes the wind speed/strength and updates associated values
	public void ChangeWindStr (float incStr){
		windStr = incStr;

		// Runs first so velocities use the new strength; the force it sets is then replaced in the
		// loop below.
		ChangeWindDir(windDir);

		foreach (PESpawn p in pList){
			// Entries marked onlyF keep their emission and growth and only get the wind force.
			if(!p.onlyF){
				p.peRef.minEmission = windStr*p.emMult*p.emBase.x;
				p.peRef.maxEmission = windStr*p.emMult*p.emBase.y;
				
				p.paRef.sizeGrow = windStr*p.growMult*p.growBase;
			}
			p.paRef.force = windStr*Vector3.Scale(windDir,Vector3.Scale(p.fMult,p.fBase));
		}

		manageAudioList();
	}

	//Spawn a particle type at 0,0
	public void SpawnParticle (int inc){
		// Creates the emitter at the world origin; the wind velocity is set from the current
		// direction and strength, and adding it to pList lets later wind changes update it.
		PESpawn newSpawn = new PESpawn();
		newSpawn.peGO = (GameObject)Instantiate(pTypes[inc].peGO, Vector3.zero, Quaternion.identity);
		newSpawn.peRef = newSpawn.peGO.GetComponent<ParticleEmitter> ();
		newSpawn.paRef = newSpawn.peGO.GetComponent<ParticleAnimator> ();

		setSpawns (newSpawn, pTypes [inc]);

		newSpawn.peRef.worldVelocity = Vector3.Scale(windDir,newSpawn.vMult)*windStr*newSpawn.dirBase;

		pList.Add (newSpawn);
	}

	/** Specify position 
	 * 		Param:
	 * 			inc = Index of ParticleEmitter Type
	 * 			incLoc = Location of spawned ParticleEmitter
	*/
	public void SpawnParticle (int inc, Vector3 incLoc){
		PESpawn newSpawn = new PESpawn();
		newSpawn.peGO = (GameObject)Instantiate(pTypes[inc].peGO, incLoc, Quaternion.identity);
		pList.Add (newSpawn);
		newSpawn.peRef = newSpawn.peGO.GetComponent<ParticleEmitter> ();
		newSpawn.paRef = newSpawn.peGO.GetComponent<ParticleAnimator> ();

		setSpawns (newSpawn, pTypes [inc]);

		newSpawn.peRef.worldVelocity = Vector3.Scale(windDir,newSpawn.vMult)*windStr*newSpawn.dirBase;
	}

	/** Specify parent
	 * 		Param:
	 * 			inc = Index of ParticleEmitter Type
	 * 			incParent = Parent of spawned ParticleEmitter
	*/
	public void SpawnParticle (int inc, Transform incParent){
		PESpawn newSpawn = new PESpawn();
		newSpawn.peGO = (GameObject)Instantiate(pTypes[inc].peGO, Vector3.zero, Quaternion.identity);
		newSpawn.peRef = newSpawn.peGO.GetComponent<ParticleEmitter> ();
		newSpawn.paRef = newSpawn.peGO.GetComponent<ParticleAnimator> ();

		// Instantiated at the origin, then parented and moved to local zero so it sits exactly on
		// the parent's origin.
		newSpawn.peGO.transform.parent = incParent;
		newSpawn.peGO.transform.localPosition = Vector3.zero;

		setSpawns (newSpawn, pTypes [inc]);

		newSpawn.peRef.worldVelocity = Vector3.Scale(windDir,newSpawn.vMult)*windStr*newSpawn.dirBase;

		pList.Add (newSpawn);
	}

	/// <summary>
	/// Creates one audio object under incParent with clip aTypes[inc] and returns its source;
	/// manageAudioList stores the result.
	/// </summary>
	public AudioSource SpawnAudio (int inc, Transform incParent){
		GameObject newGO = (GameObject)Instantiate (audioGO, Vector3.zero, Quaternion.identity);

		newGO.transform.parent = incParent;
		newGO.transform.localPosition = Vector3.zero;

		AudioSource newAS = newGO.GetComponent<AudioSource> ();

		newAS.clip = aTypes [inc];

		return newAS;
	}

	/////////PRIVATE FUNCTIONS/////////
	void manageAudioList(){
		// One source per 4 units of strength plus one: strength 3.9 gives 1 source, 9 gives 3.
		int nIndex = (int)(windStr/4)+1;

		if(aList.Count<nIndex){
			for(int i = aList.Count ; i < nIndex ; i++)
				aList.Add (SpawnAudio (Random.Range (0, aTypes.Length), parentGO.transform));
		}
		else if(aList.Count>nIndex){
			// Removes from the end down to nIndex, destroying each object before dropping it from
			// the list.
			for(int i = aList.Count-1 ; i > nIndex-1 ; i--){
				Destroy(aList[i].gameObject);
				aList.RemoveAt(i);
			}
		}
	}

	//Copies particle settings from a prefab template
	void setSpawns (PESpawn toSet, PESpawn toRef){
		toSet.vMult = toRef.vMult;
		toSet.dirBase = toRef.dirBase;

		toSet.fMult = toRef.fMult;
		toSet.fBase = toRef.fBase;
		toSet.onlyF = toRef.onlyF;
		toSet.emMult = toRef.emMult;
		toSet.emBase = toRef.emBase;
		toSet.enMult = toRef.enMult;
		toSet.enBase = toRef.enBase;
		toSet.growMult = toRef.growMult;
		toSet.growBase = toRef.growBase;
	}
	
	/// <summary>
	/// Only stores the direction; particles pick it up the next time ChangeWindStr runs.
	/// </summary>
	void CheckWind(){
		if(WindManager.CurrentWindDirection!=windDir){
			windDir = WindManager.CurrentWindDirection;
		}
	}
	
	void CheckStr(){
		// A new decision is made only once the strength has exactly reached its target and no
		// pause is running.
		if(windStr==strTarget&&!waitFlag){
			int nWind = Random.Range (0, 3);

			int modWind = 0;

			// nWind 1 raises and 0 lowers, each only when a full maximum step fits inside
			// strRange. 2 starts a pause with modWind left at 0, so the target stays put.
			if(nWind==1 && windStr<strRange.y-strRandRange.y){
				modWind = 1;
			}
			else if(nWind==0 && windStr>strRange.x+strRandRange.y){
				modWind = -1;
			}
			else if(nWind>1){
				waitFlag = true;
			}else{
				// A raise or lower that does not fit is turned toward the side that still has
				// room.
				if(windStr<strRange.y-strRandRange.y){
					modWind = 1;
				}else{
					modWind = -1;
				}
			}

			strTimePassed = 0;
			strTarget += modWind*Random.Range(strRandRange.x,strRandRange.y);
		}
		else if(waitFlag){
			// After strTime seconds the flag clears; the strength still equals the target, so the
			// next frame makes a fresh choice.
			if(strTimePassed<strTime){
				strTimePassed += Time.deltaTime;
			}
			else{
				waitFlag = false;
			}
		}
		else{
			// Mathf.Lerp clamps at 1, so once strTimePassed reaches strTime the strength lands
			// exactly on strTarget. Example: start 2, target 3, strTime 2, half way through gives
			// 2.5.
			ChangeWindStr(Mathf.Lerp(windStr,strTarget,strTimePassed/strTime));
			strTimePassed += Time.deltaTime;
		}
	}
}
