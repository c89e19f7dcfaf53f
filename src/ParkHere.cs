/*
 * A drain-to-park trigger with no unload UI. Staying inside drains timeSlider; dropping below 1
 * freezes the car's rigidbody, turns off its RCC camera components and sets
 * CamWhileParking.isParking. Because check is never reset, this happens only once for the
 * component's lifetime.
 */
using UnityEngine;
using System.Collections;

public class ParkHere : MonoBehaviour 
{
	public UnityEngine.UI.Slider timeSlider;
	public GameObject parkCanvas;
	public int sliderReducingMultiplier;
	public GameObject playerCar;


	public GameObject mainCameraOfCar;

	bool check;
	public GameObject parking;

	// Use this for initialization
	void Start () 
	{
		timeSlider.value = 100;
		parkCanvas.SetActive (false);
		check = false;
	}
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player") 
		{
			// Once the slider is at or below 0.1, the prompt stays hidden for as long as the
			// player remains inside.
			if (timeSlider.value > .1) 
			{
				parkCanvas.SetActive (true); 
				timeSlider.value -= Time.deltaTime * sliderReducingMultiplier;
			} 
			else 
			{
				parkCanvas.SetActive (false);
			}
		} 
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			timeSlider.value = 100;
			// The slider resets at once, but the prompt stays visible for two more seconds through
			// canvasOff.
			StartCoroutine (canvasOff ());
		}
	}

	void Update()
	{
		if (timeSlider.value <  1 && check == false) 
		{
			check = true;
			playerCar.GetComponent<Rigidbody> ().isKinematic = true;

			Invoke ("Check", 0.5f);
			mainCameraOfCar.GetComponent<RCCCarCamera>().enabled = false;
			mainCameraOfCar.GetComponent<RCCCamManager>().enabled = false;

			mainCameraOfCar.GetComponent<CamWhileParking>().isParking = true;

		}
	}

	void Check()
	{
		parkCanvas.SetActive (false);
	}

	public IEnumerator canvasOff()
	{
		yield return new WaitForSeconds (2);
		parkCanvas.SetActive (false);
	}
}
