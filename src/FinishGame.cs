/*
 * Ends the level once the player has stayed in this trigger long enough. Each frame inside drains
 * timeSlider, leaving the trigger resets it to 100, and when it falls below 0.1 Update calls
 * Dia_Success.
 */
using UnityEngine;

public class FinishGame : MonoBehaviour 
{
	public UnityEngine.UI.Slider timeSlider;
	public GameObject parkCanvas;
	public int sliderReducingMultiplier;

	public UIScript uiScript;
	// Use this for initialization
	void Start () 
	{
		
		parkCanvas.SetActive (false);
	}
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player" &&  timeSlider.value > 0.1) 
		{
			parkCanvas.SetActive (true);
			timeSlider.value -= Time.deltaTime * sliderReducingMultiplier;
		} 
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			timeSlider.value = 100;
			parkCanvas.SetActive (false);
		}
	}

	void Update()
	{
		if(timeSlider.value < 0.1)
		{
			uiScript.Dia_Success ();
		}
	}


}
