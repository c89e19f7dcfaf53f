/*
 * Picks the vehicle's material from the "Vehicle" PlayerPrefs value at start. Each frame it starts
 * the failure sequence when health reaches zero or when a 5-unit ray along the vehicle's local up
 * axis hits "Terrain" or "road". Untagged collisions cost health, trigger zones retarget the guide
 * arrow, and the three public methods pick a control scheme.
 */
using UnityEngine;

using System.Collections;

public class PlayerHandling : MonoBehaviour
{
    public Canvas rccCanvas;

    public GameObject controlls;

    public UnityEngine.UI.Slider PlayerHealth;
    public UIScript showUI;



    public GameObject rotateCamera;

    public ArrowDirection arrowTargetChange;



    private RaycastHit hit;

    public GameObject[] parkingAreas;

    public Material[] tex;
    public GameObject busTex;

    void Start()
    {
        // Any value other than 2 or 3 keeps the material already assigned.
        if (PlayerPrefs.GetInt("Vehicle") == 2)
        {
            Debug.Log("vehicle prefs......");
            busTex.GetComponent<MeshRenderer>().sharedMaterial = tex[0];
        }

        if (PlayerPrefs.GetInt("Vehicle") == 3)
        {
            Debug.Log("vehicle prefs......");
            busTex.GetComponent<MeshRenderer>().sharedMaterial = tex[1];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing stops this after the first frame, so a new showDialogue coroutine starts every
        // frame the condition holds, and each one calls Dia_Failed four seconds later.
        if (PlayerHealth.value <= 0)
        {
            rotateCamera.SetActive(true);
            StartCoroutine(showDialogue());
        }



        // TransformDirection(Vector3.up) gives the vehicle's own up axis in world space, so this
        // ray points at the ground when the vehicle is upside down.
        Vector3 fwd = transform.TransformDirection(Vector3.up);
        Physics.Raycast(transform.position, fwd, 5);

        Debug.DrawRay(transform.position, fwd * 5, Color.green);
        if (Physics.Raycast(transform.position, fwd, out hit, 5))
        {
            if (hit.transform.gameObject.tag == "Terrain")
            {
                rotateCamera.SetActive(true);
                StartCoroutine(showDialogue());
            }

            if (hit.transform.gameObject.tag == "road")
            {
                rotateCamera.SetActive(true);
                StartCoroutine(showDialogue());
            }




        }

    }

    void OnCollisionEnter(Collision coll)
    {
        // Only collisions with Untagged objects cost health, 10 per contact; "ArmyPersonal"
        // contacts subtract nothing.
        if (coll.gameObject.tag == "Untagged")
        {
            PlayerHealth.value -= 10;
        }

        if (coll.gameObject.tag == "ArmyPersonal")
        {
            PlayerHealth.value -= 0;
        }

    }

    void OnTriggerEnter(Collider collide)
    {
        if (collide.gameObject.tag == "park1")
        {
            // "park1" points the arrow at parkingAreas[0] and "parking" at parkingAreas[1], so the
            // array needs at least two entries.
            arrowTargetChange.destination = parkingAreas[0].transform;
        }

        if (collide.gameObject.tag == "parking")
        {
            arrowTargetChange.destination = parkingAreas[1].transform;
        }
    }

    void OnCollsionStay(Collision colli)
    {

    }
    IEnumerator showDialogue()
    {
        yield return new WaitForSeconds(4);
        showUI.Dia_Failed();
    }
    /// <summary>
    /// Each control choice shows the RCC canvas and hides the selection panel. The accelerometer
    /// and steering-wheel modes also set the matching RCCCarControllerV2 flag, while
    /// ButtonControlls leaves both flags untouched.
    /// </summary>
    public void AccelerometerContolls()
    {
        rccCanvas.enabled = true;

        gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;

        controlls.SetActive(false);
    }

    public void ButtonControlls()
    {
        rccCanvas.enabled = true;



        controlls.SetActive(false);
    }

    public void SteeringControlls()
    {
        rccCanvas.enabled = true;

        gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;

        controlls.SetActive(false);
    }


}
