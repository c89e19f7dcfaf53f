/*
 * Swaps the soldiers shown riding in the truck for the walking soldier objects when UnloadArmy is
 * called, then reports success through UIScript five seconds later.
 */
using UnityEngine;

public class ArmyOffTruckManager : MonoBehaviour

{
    public bool isParked;
    public ArmyPersonsOnTruck armyPersonOnTruck;
    private int howManyArmyMan;

    public GameObject[] armyMan;

    public GameObject[] armyManAlreadyInTruck;
    public UIScript uiScript;

    void Start()
    {
        isParked = false;
        howManyArmyMan = armyPersonOnTruck.howManyArmyMan;
    }

    void Update()
    {
        if (isParked == true)
        {
        }
    }

    void OnCanvas()
    {
    }


    public void UnloadArmy()
    {
             foreach (GameObject x in armyManAlreadyInTruck)
            {
                x.SetActive(false);
            }


            foreach (GameObject y in armyMan)
            {
                y.SetActive(true);
            }

        // Invoke finds WinGame by its string name, so renaming that method silently drops the
        // delayed success call.
        Invoke("WinGame", 5);

    }
void WinGame()
    {
        uiScript.Dia_Success();
    }


}
