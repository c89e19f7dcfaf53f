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
		transform.position = new Vector3 (transform.position.x, Mathf.PingPong (Time.time, 9), transform.position.z);
	}
}
