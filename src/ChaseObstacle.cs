using UnityEngine;

public class ChaseObstacle : MonoBehaviour
{
	public GameObject explosion;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			TippedQTE.qteSingleton.DamagePlayer();
			DestroyRock();
		}
		
		if (other.tag == "Whale")			
		{
			DestroyRock();
		}
		
	}

	void DestroyRock()
	{
		Destroy(this.gameObject);
		Instantiate(explosion, transform.position, Quaternion.identity);
	}
}
