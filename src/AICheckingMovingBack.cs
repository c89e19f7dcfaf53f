/*
 * Moves a soldier with its CharacterController, first toward a randomly chosen "p2"-tagged point
 * and then toward a randomly chosen "p"-tagged point. Each frame it turns toward the target at
 * moveSpeed and steps there with a constant downward pull. When it stops, it disables itself and
 * adds one to the ArmyPersonsOnTruck counter.
 */
using UnityEngine;

public class AICheckingMovingBack : MonoBehaviour
{

	public int moveSpeed;

	GameObject[] points;
	private Vector3 targetPosition;

	CharacterController cc;
	int pointIndex;

	int arrivalCount;


	GameObject[] points2;
	int pointIndex2;


	bool reachedFirstPoint;
	bool secondLegPending;


	Animator animator;

	public GameObject myClone;

	ArmyPersonsOnTruck armyPersonOnTruck;


	void Start()
	{
		cc = GetComponent<CharacterController>();

		points = GameObject.FindGameObjectsWithTag("p");
		points2 = GameObject.FindGameObjectsWithTag("p2");

		// Random.Range with int arguments excludes the upper bound, so each index is a valid slot.
		// Both tags must match at least one object, because Update indexes these arrays.
		pointIndex = Random.Range(0, points.Length);
		pointIndex2 = Random.Range(0, points2.Length);

		reachedFirstPoint = false;
		secondLegPending = true;

		animator = GetComponent<Animator>();
		arrivalCount = 0;

		//armypersonsontruck
		armyPersonOnTruck = GameObject.FindGameObjectWithTag("Army Manager").GetComponent<ArmyPersonsOnTruck>();
	}


	void Update()
	{
		//animating
		animator.SetBool("walk", true);


		// Until the first arrival, the offset aims at the "p2" point. Arrival flips both flags, so
		// the next block takes over and the "p" point becomes the target.
		if(reachedFirstPoint == false)
		{
			targetPosition = points2[pointIndex2].transform.position - transform.position;
		}

		if(secondLegPending == false)
		{
			targetPosition = points[pointIndex].transform.position - transform.position;
		}



		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetPosition), Time.deltaTime * moveSpeed);


		// The squared distance is read before targetPosition is reused as the velocity. The test
		// below accepts an offset of about 0.3 units, since 0.3² = 0.09 < 0.1.
		float distance = targetPosition.sqrMagnitude;

		targetPosition = targetPosition.normalized * moveSpeed;

		// Gravity is taken off as a fixed downward speed each frame and is not accumulated.
		targetPosition.y -= gravity * Time.deltaTime;
		cc.Move(targetPosition * Time.deltaTime);


		if(distance < .100f)
		{
			reachedFirstPoint = true;
			secondLegPending = false;

			arrivalCount += 1;
		}

		// Arrival is counted each frame the walker is within range, so it stops after the third
		// such frame, detaches from its parent and reports in to the ArmyPersonsOnTruck.
		if(arrivalCount > 2)
		{
			animator.SetBool("walk", false);
			enabled = false;
			transform.parent = null;
			armyPersonOnTruck.howManyManCounter += 1;
		}

	}
	public float gravity = 20.0F;
}
