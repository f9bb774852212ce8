/*
 * Turns boat particle emitters on or off depending on how far checkpoints sit above or below the
 * active terrain's height. While an emitter is on, its velocity and emission are scaled by the
 * player's speed relative to avgSpeed.
 */
using UnityEngine;

public class BoatParticleManager : MonoBehaviour {

	[System.Serializable]
	public class WatchedColliders{
		public Transform tCheck;
		public ParticleEmitter pE;
		public PEStats pEStats;
		public float pRange;
		public WatchType wType;
	}

	public enum WatchType{collision, noCollision};

	
	[System.Serializable]
	public class PEStats{
		public Vector3 vBase;
		public float emMult;
		public Vector2 emBase;
	}

	public Rigidbody playerRB;
	public float playerSpeed;
	public float avgSpeed;
	public WatchedColliders[] watchedCol;

	void Start () {
	}
	
	void Update () {
		playerSpeed = playerRB.velocity.magnitude;

		foreach(WatchedColliders w in watchedCol){
			switch(w.wType){
				case WatchType.collision:
					// Compares the vertical distance from the terrain height under tCheck;
					// collision entries emit while within pRange, noCollision entries while
					// farther away.
					if(Mathf.Abs(Terrain.activeTerrain.SampleHeight(w.tCheck.position)-w.tCheck.position.y)<w.pRange){
						w.pE.emit = true;
						setPE(w.pE, w.pEStats);
					}else{
						w.pE.emit = false;
					}
					break;

				case WatchType.noCollision:
					if(Mathf.Abs(Terrain.activeTerrain.SampleHeight(w.tCheck.position)-w.tCheck.position.y)>w.pRange){
						w.pE.emit = true;
						setPE(w.pE, w.pEStats);
					}else{
						w.pE.emit = false;
					}
					break;
			}
		}


	}


	/// <summary>
	/// ratio = speed / avgSpeed, so avgSpeed must be nonzero. Example: speed 10, avgSpeed 5, emBase
	/// (3,6) gives emission from 6 to 12 and double vBase velocity.
	/// </summary>
	public void setPE(ParticleEmitter incPE, PEStats incStats){
		float ratio = playerSpeed/avgSpeed;

		incPE.localVelocity = incStats.vBase*ratio;

		incPE.minEmission = incStats.emBase.x*ratio;
		incPE.maxEmission = incStats.emBase.y*ratio;
	}
}
