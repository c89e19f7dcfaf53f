using UnityEngine;

public class ObjectRotation : MonoBehaviour 
{
	public float speed;
	public bool x;
	public bool y;
	public bool z;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// The axis flags add up, so all three can spin at once; speed is in degrees per second.
		if (x == true)
			transform.Rotate(speed * Time.deltaTime, 0, 0);

        if (y == true)
            transform.Rotate(0, speed * Time.deltaTime, 0);

        if (z == true)
            transform.Rotate(0, 0, speed * Time.deltaTime); 
	}
}
