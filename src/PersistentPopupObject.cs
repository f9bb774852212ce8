/*
 * Draws a sprite-sheet animation at a fixed screen rectangle until it is removed. Tiles advance in
 * real time, so the animation keeps moving while the game is paused at a near-zero time scale. A
 * static list of live instances lets ShowPopups and HidePopups toggle every popup at once. A
 * DisplayPersistentPopup overload must set the texture before the first OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistentPopupObject : MonoBehaviour {
	
	private int currentFrame;
	private int currentXTile;
	private int currentYTile;
	private float animationSpeed;
	private float animationTimer;
	private int guiDepth;
	
	public Rect pos							= new Rect();
	private AnimatedTexture activeTexture	= null;
	
	private bool hidden = false;
	public bool Hidden {
		get { return hidden; }
	}
	
	/// <summary>
	/// Instances join in Start and leave in Remove or OnDestroy. Removing an instance that is
	/// already gone simply returns false.
	/// </summary>
	private static List<PersistentPopupObject> popupsInPlay = new List<PersistentPopupObject>();
	
	void Start() {
		popupsInPlay.Add(this);
	}
	
	void OnDestroy() {
		popupsInPlay.Remove(this);
	}
	
	// Update is called once per frame
	void Update () {
		if (!hidden) {
	        // Dividing by Time.timeScale gives unscaled seconds: at scale 0.000001, a scaled delta
	        // of 1.67e-8 becomes 1/60. At scale 0 the animation halts.
	        animationTimer += Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
	        // With speed 10, the tile steps every 0.1 s. Resetting the timer to 0 discards any
	        // overshoot.
	        if (animationSpeed > 0f && animationTimer > 1f / animationSpeed) {
	        	currentXTile++;
	        	// Tiles go along a row, then down rows, then on to the next texture. With xTile 4,
	        	// yTile 2 and 3 textures, the animation loops after 24 steps.
	        	if (currentXTile >= activeTexture.xTile) {
	        		currentXTile = 0;
	        		currentYTile++;
	        		if (currentYTile >= activeTexture.yTile) {
	        			currentYTile = 0;
	        			currentFrame = ++currentFrame % activeTexture.animatedTexture.Length;
	        		}
	        	}
	        	animationTimer = 0f;
	        }
		}
	}
	
	void OnGUI () {
		if (!hidden && activeTexture.animatedTexture[currentFrame] != null) {
			GUI.depth = guiDepth;
			// This is the UV rectangle of the current tile. With xTile 4, tile 1 gives x 0.25 and
			// width 0.25.
			Rect uvs = new Rect(	currentXTile * (1f / activeTexture.xTile),
									currentYTile * (1f / activeTexture.yTile),
									1f / activeTexture.xTile,
									1f / activeTexture.yTile);
			
			UVDrawTexture(pos, uvs, activeTexture.animatedTexture[currentFrame]);
		}
	}

	public void Hide() {
		hidden = true;
	}
	
	public void Show() {
		hidden = false;
	}
	
	public void Remove() {
		popupsInPlay.Remove(this);
		Destroy(gameObject);
	}
	
	public void DisplayPersistentPopup(Rect in_pos, AnimatedTexture in_activeTexture) {
		pos				= in_pos;
		activeTexture	= in_activeTexture;
		
		// This overload leaves guiDepth unchanged, which is 0 unless set earlier.
		animationSpeed	= in_activeTexture.defaultSpeed;
	}
	
	public void DisplayPersistentPopup(Rect in_pos, AnimatedTexture in_activeTexture, int in_depth) {
		guiDepth		= in_depth;
		DisplayPersistentPopup(in_pos, in_activeTexture);
	}
	
	public void DisplayPersistentPopup(Rect in_pos, AnimatedTexture in_activeTexture, int in_depth, float in_animationSpeed) {
		pos				= in_pos;
		activeTexture	= in_activeTexture;
		animationSpeed	= in_animationSpeed;
		guiDepth		= in_depth;
	}
	
	/// <summary>
	/// The whole texture is drawn scaled so that one tile fills pos, shifted so that tile sits at
	/// the group origin; the group clips the rest. For a 256x128 texture, a 0.25x0.5 tile and a
	/// 100x50 pos, drawScale is (1.5625, 0.78125). Tile (1,0) then gives offset (-100, 0) and size
	/// (400, 100).
	/// </summary>
	private void UVDrawTexture(Rect pos, Rect uvs, Texture2D drawTexture)
	{
		// Calculate the rect to draw.
		Vector2 destination			= new Vector2(pos.width, pos.height);
		Vector2 uvSizeSwizzle		= new Vector2(uvs.width, uvs.height);
		Vector2 textureSizeSwizzle	= new Vector2(drawTexture.width, drawTexture.height);
		
		Vector2 uvSize		= Vector2.Scale(textureSizeSwizzle, uvSizeSwizzle);
		Vector2 drawScale	= new Vector2(destination.x / uvSize.x, destination.y / uvSize.y);

		Vector2 uvCoords	= new Vector2(uvs.xMin * textureSizeSwizzle.x, uvs.yMin * textureSizeSwizzle.y);
		Vector2 offset	= new Vector2((uvCoords.x * drawScale.x), (uvCoords.y * drawScale.y)) * -1f;
		
		Vector2 scale		= Vector2.Scale(drawScale, textureSizeSwizzle);
		
		Rect drawRect = new Rect(offset.x, offset.y, scale.x, scale.y);
		
		GUI.BeginGroup(pos);
		GUIStyle finalStyle = new GUIStyle();
		finalStyle.normal.background = drawTexture;
		GUI.Box(drawRect, "", finalStyle);
		GUI.EndGroup();
	}
	
	public static void ShowPopups() {
		foreach (PersistentPopupObject popup in popupsInPlay) {
			popup.Show();
		}
	}
	
	public static void HidePopups() {
		foreach (PersistentPopupObject popup in popupsInPlay) {
			popup.Hide();
		}
	}
}
