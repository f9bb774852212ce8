/*
 * Plays a sprite-sheet animation at a screen rectangle for a set time, then destroys its own
 * GameObject. It stays idle until a DisplayTimedPopup overload configures it. Tiles advance in
 * real time, as in PersistentPopupObject, but the lifetime counts scaled time.
 */
using UnityEngine;

public class TimedPopupObject : MonoBehaviour {
	
	private bool activated = false;
	
	private int currentFrame;
	private int currentXTile;
	private int currentYTile;
	private float animationSpeed;
	private float timer;
	private float animationTimer;
	private int guiDepth;
	
	private Rect pos							= new Rect();
	private AnimatedTexture activeTexture		= null;
	private float displayTime					= 0; //How long the popup is displayed
	
	// Update is called once per frame
	void Update () {
		if (activated) {
			// The lifetime uses scaled Time.deltaTime. At the pause menu's 0.000001 scale, a 5 s
			// popup would need about 5,000,000 real seconds, so in practice it stays on screen
			// while paused.
			if (timer < displayTime) {
				// Dividing by Time.timeScale keeps tile stepping in real seconds, as in
				// PersistentPopupObject.
				animationTimer += Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
		        if (animationSpeed > 0f && animationTimer > 1f / animationSpeed) {
		        	currentXTile++;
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
			} else {
				// Destroy takes effect at the end of the frame, so the timer still advances and
				// OnGUI may draw once more.
				Destroy (gameObject);
			}
			timer += Time.deltaTime;
		}
	}
	
	void OnGUI () {
		// PopupUtility calls a setup overload right after AddComponent, so activeTexture is set
		// before this runs.
		if (activeTexture.animatedTexture[currentFrame] != null) {
			
			GUI.depth = guiDepth;
			
			Rect uvs = new Rect(	currentXTile * (1f / activeTexture.xTile),
									currentYTile * (1f / activeTexture.yTile),
									1f / activeTexture.xTile,
									1f / activeTexture.yTile);
			
			UVDrawTexture(pos, uvs, activeTexture.animatedTexture[currentFrame]);
		}
	}
	
	public void DisplayTimedPopup(Rect in_pos, AnimatedTexture in_activeTexture, float in_displayTime) {
		pos				= in_pos;
		activeTexture	= in_activeTexture;
		displayTime		= in_displayTime;
		// The three- and four-argument overloads use the asset's defaultSpeed; the five-argument
		// one overrides it.
		animationSpeed	= in_activeTexture.defaultSpeed;
		
		activated = true;
	}
	
	public void DisplayTimedPopup(Rect in_pos, AnimatedTexture in_activeTexture, float in_displayTime, int in_depth) {
		guiDepth		= in_depth;
		DisplayTimedPopup(in_pos, in_activeTexture, in_displayTime);
	}
	
	public void DisplayTimedPopup(Rect in_pos, AnimatedTexture in_activeTexture, float in_displayTime, int in_depth, float in_animationSpeed) {
		pos				= in_pos;
		activeTexture	= in_activeTexture;
		displayTime		= in_displayTime;
		animationSpeed	= in_animationSpeed;
		guiDepth		= in_depth;
		
		activated = true;
	}
	
	/// <summary>
	/// This is identical to PersistentPopupObject.UVDrawTexture; keep the two in step.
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
}
