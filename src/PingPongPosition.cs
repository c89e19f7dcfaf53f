using UnityEngine;

public class PingPongPosition : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{	
		// Mathf.PingPong(2, 9) has fixed arguments, so y is always 2; nothing here changes over
		// time.
		transform.position = new Vector3 (transform.position.x, Mathf.PingPong (2, 9), transform.position.z);
	}
}
