/*
 * While left Control is held, draws the journal page centred on screen at 80% of screen height,
 * keeping its aspect ratio.
 */
using UnityEngine;

public class JournalPopup : MonoBehaviour 
{
	public Texture2D page;
	private float pageRatio;
	
	// Use this for initialization
	void Start () 
	{
		pageRatio = (float)page.width / (float)page.height;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		if( Input.GetKey( KeyCode.LeftControl ) )
		{
			float height = Screen.height * 0.8f;
			float width = height * pageRatio;
			
			GUI.DrawTexture( new Rect( (Screen.width - width)*0.5f, (Screen.height - height)*0.5f, width, height ), page);
		}
	}
}
