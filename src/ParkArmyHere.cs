/*
 * Parks the army truck: while the player stays in this trigger, timeSlider drains, and once it
 * drops below 1 the car's rigidbody freezes. The car camera then hands over to SmoothFollow and
 * CamWhileParking, the unload UI appears, and ArmyOffTruckManager.isParked is set. eterCheck lets
 * OnTriggerEnter reset the slider and check only on the first entry after an exit, so the freeze
 * can run again after leaving and coming back.
 */
using UnityEngine;

public class ParkArmyHere : MonoBehaviour 
{
	public UnityEngine.UI.Slider timeSlider;
	public GameObject parkCanvas;
	public int sliderReducingMultiplier;
	public GameObject playerCar;


	public GameObject mainCameraOfCar;


    public ArmyOffTruckManager armyOffTruckManager;


    bool check;

    bool eterCheck;

    public GameObject unloadCanvas;

    public GameObject unloadButton;


    // Use this for initialization
    void Start () 
	{
		timeSlider.value = 100;
		parkCanvas.SetActive (false);
		check = false;
        eterCheck = false;
        unloadButton.SetActive(false);
        unloadCanvas.SetActive(false);
    }
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Player" &&  eterCheck == false) 
		{
            eterCheck = true;
            timeSlider.value = 100;
            check = false;
        }
	}
	void OnTriggerStay(Collider other)
	{
		// Draining stops at 0.1, which is below the Update threshold of 1, so the freeze fires
		// while draining is still underway.
		if (other.gameObject.tag == "Player" &&  timeSlider.value > 0.1) 
		{
			parkCanvas.SetActive (true);
			timeSlider.value -= Time.deltaTime * sliderReducingMultiplier;
		} 
	}

	/// <summary>
	/// The player leaving the zone undoes all progress and hides the unload UI, even after the truck
	/// has been frozen.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			timeSlider.value = 100;

            parkCanvas.SetActive(false);

            eterCheck = false;
            unloadButton.SetActive(false);
            unloadCanvas.SetActive(false);
		}
    }

	void Update()
	{
		if (timeSlider.value <  1 && check == false) 
		{
			check = true;
			playerCar.GetComponent<Rigidbody> ().isKinematic = true;

            // Check1 is found by name and hides only the park prompt 0.2 seconds later, leaving
            // the unload button and canvas shown.
            Invoke("Check1", 0.2f);

            unloadButton.SetActive(true);
            unloadCanvas.SetActive(true);


            mainCameraOfCar.GetComponent<RCCCarCamera>().enabled = false;
			mainCameraOfCar.GetComponent<RCCCamManager>().enabled = false;

			mainCameraOfCar.GetComponent<SmoothFollow>().enabled = true;

			// Setting isParking makes CamWhileParking enable SmoothFollow and set canMove on
			// ArmyPersonsOnTruck in its next Update.
			mainCameraOfCar.GetComponent<CamWhileParking>().isParking = true;

            armyOffTruckManager.isParked = true;
        }
	}

    void Check1()
    {
        parkCanvas.SetActive(false);
    }
}
