/*
 * Keeps SmoothFollow off until isParking is set, then turns it on and sets canMove on
 * ArmyPersonsOnTruck, doing this once, as guarded by check.
 */
using UnityEngine;

public class CamWhileParking : MonoBehaviour 
{
	public bool isParking;
	bool check;

    public ArmyPersonsOnTruck armyPersonOnTruck;

    // Use this for initialization
    void Start () 
	{
		check = false;
		isParking = false;
		GetComponent<SmoothFollow> ().enabled = false;
	}
	

	void Update () 
	{
		if(isParking == true && check == false)
		{
			check = true;
			GetComponent<SmoothFollow> ().enabled = true;
			armyPersonOnTruck.canMove = true;
		}
	}
}
