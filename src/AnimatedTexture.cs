/*
 * Asset holding texture frames, a default speed and tile counts.
 */
using UnityEngine;

public class AnimatedTexture : ScriptableObject {

	public Texture2D[] animatedTexture = new Texture2D[1];
	public float defaultSpeed = 1.0f;
	public int xTile = 1;
	public int yTile = 1;
}
