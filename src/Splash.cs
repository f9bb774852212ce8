using UnityEngine;

public class Splash : MonoBehaviour 
{
	public enum Stage
	{
		FadeIn,
		Wait,
		FadeOut
	};
	
	private float timer;
	public float waitTimer = 5;
	public float fadeTimer = 2.5f;
	
	// Use this for initialization
	void Start () 
	{
		timer = fadeTimer;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer -= Time.deltaTime;
		if(timer < 0)
		{
			Application.LoadLevel("MainMenu");
		}
	}
	

}
