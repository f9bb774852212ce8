/*
 * Offers an end-game choice when the player enters this trigger with at least three of the
 * dynamite item. Entering halts the player and raises a static flag that shows a two-button
 * prompt. Explore hides the prompt and resumes play. Enter disables the listed colliders, pushes
 * the child rigidbodies outward with an impulse, and starts a timer in Update that loads the win
 * scene after loadTime seconds.
 */
using UnityEngine;

[ExecuteInEditMode]

public class EnterOasis : MonoBehaviour 
{
	/// <summary>
	/// The flag is static so SmoothFollow can block camera input while the prompt is up. Enter
	/// leaves it set, but the loading flag still hides the prompt.
	/// </summary>
	public static bool enterOasisVisible = false;
	public GUISkin gskin;
	public Texture backgroundImage;
	
	public float impulseStrength = 2.0f;
	public float explosionRadius = 5.0f;
	public float loadTime = 5.0f;
	private float loadTimer = 0.0f;
	
	public GameObject rigidbodyParent;
	private Rigidbody[] rigidbodySet;
	private bool loading = false;
	
	public Collider[] colliders;
	public Transform explosionPoint;
	public float upwardsModifier;
	
	// Use this for initialization
	void Start () 
	{
		useGUILayout = false;
		// The rigidbodies are gathered only once here, so ones added under the parent later get no
		// blast.
		rigidbodySet = rigidbodyParent.GetComponentsInChildren<Rigidbody>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.tag == "Player" )
		{
			if( Inventory.GetItemCount( ItemType.Dyanmite ) >= 3 )
			{
				PlayerController.playerControllerSingleton.halted = true;
				Screen.lockCursor = false;
				enterOasisVisible = true;
			}
		}
	}
	
	void Update()
	{
		if( loading )
		{
			if( loadTimer < loadTime )
			{
				loadTimer += Time.deltaTime;
			}
			else
			{
				Application.LoadLevel("WinScene");
			}
		}
	}
	
	
	void OnGUI()
	{
		GUI.skin = gskin;
		
		if( enterOasisVisible && !loading )
		{
			GUI.DrawTexture( new Rect(Screen.width / 2 - 256, Screen.height / 2 - 256, 512, 512), backgroundImage);
			GUI.Label( new Rect(Screen.width / 2 - 50, Screen.height / 2 - 140, 100, 10), "Enter The Oasis?", "enterOasis");
			
			if( GUI.Button( new Rect(Screen.width / 2 - 115, Screen.height / 2 - 85, 230, 65), "Enter" ) )
			{
				Debug.Log("Entering Oasis");
				Screen.lockCursor = true;
				PlayerController.playerControllerSingleton.halted = false;
				
				for( int i = 0; i < colliders.Length; ++i )
				{
					colliders[i].gameObject.active = false;
				}
				
				for( int i = 0; i < rigidbodySet.Length; ++i )
				{
					rigidbodySet[i].AddExplosionForce( impulseStrength, explosionPoint.position, explosionRadius, upwardsModifier, ForceMode.Impulse );
				}
				
				loading = true;
			}
			
			GUI.Label( new Rect(Screen.width / 2 - 50, Screen.height / 2 + 35, 100, 10), "Or Keep Exploring?", "enterOasis");
			
			
			if( GUI.Button( new Rect(Screen.width / 2 - 115, Screen.height / 2 + 90, 230, 65), "Explore" ) )
			{
				Screen.lockCursor = true;
				enterOasisVisible = false;
				PlayerController.playerControllerSingleton.halted = false;
			}
		}
	}
}
