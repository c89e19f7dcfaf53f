using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ArmyPersonsOnTruck : MonoBehaviour
{


    /// <summary>
    /// Each entry must carry an AICheckingMovingBack component, because AIEnabling enables it.
    /// </summary>
    public GameObject[] armyMan;

    public bool canMove;

    public int howManyArmyMan;

    public int howManyManCounter;
    bool check;
    bool check2;

    public GameObject playerCar;

    public GameObject playerCam;

    public GameObject parkingArea;


    // Use this for initialization
    void Start()
    {
        check = false;
        check2 = false;
        howManyArmyMan = armyMan.Length;

    }

    // Update is called once per frame
    void Update()
    {
        // The check flag makes the walkers start only once, even though canMove stays true.
        if (canMove == true && check == false)
        {
            check = true;

            foreach (GameObject x in armyMan)
            {
                // Each soldier starts after its own random 0.3 to 1 second delay, so they do not
                // all move in the same frame.
                StartCoroutine(AIEnabling(x));
            }

        }


        // Each walker raises howManyManCounter when it stops; once it equals the soldier count,
        // control goes back to the driver a single time.
        if (howManyManCounter == howManyArmyMan && check2 == false)
        {
            check2 = true;


            // Undoes the isKinematic freeze set by the parking zone and gives the driving camera
            // back.
            playerCar.GetComponent<Rigidbody>().isKinematic = false;

            playerCam.GetComponent<SmoothFollow>().enabled = false;

            playerCam.GetComponent<RCCCarCamera>().enabled = true;

            playerCam.GetComponent<RCCCamManager>().enabled = true;

            StartCoroutine(destroyParkingArea());
        }

    }

    IEnumerator AIEnabling(GameObject g)
    {
        yield return new WaitForSeconds(Random.Range(0.3f, 1f));
        g.GetComponent<AICheckingMovingBack>().enabled = true;
    }

    IEnumerator destroyParkingArea()
    {
        yield return new WaitForSeconds(2);
        parkingArea.SetActive(false);
    }
}
