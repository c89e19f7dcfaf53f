/*
 * Builds one level's objects and components in code, links the scripts' public fields to each
 * other, and gives the host a frame clock and helpers for zone triggers. The constructor only
 * creates and links objects, so no Awake, Start or Update runs until Run or an Engine.Frame call.
 * Enter, Stay and Exit fake the truck crossing a zone: they move its transform and send the
 * trigger messages by name, and Stay also advances frames. Program and the tests build a Level
 * right after Application.LoadLevel has emptied the scene, so the Level holds every object in it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene of the loaded level in code, as a scene file would hold it, and drives it as the
/// engine does: frames of 1/30 s and the trigger messages of a truck moved into a zone.
/// </summary>
public class Level
{
	/// <summary>
	/// One frame's length in seconds; Run and Stay both step by it, so one simulated second is
	/// about 30 frames.
	/// </summary>
	public const float FrameLength = 1 / 30f;

	/// <summary>
	/// Public handles so Program and the tests can drive buttons and read state; several are the
	/// same objects that are also stored in the scripts' fields below.
	/// </summary>
	public GameObject truck, body, mainCamera, rotateCamera, objective, pause, success, failed, controlCanvas, loading;
	public GameObject controls, carCanvas, identify, arrow, park1, parking, pickup, pickupCanvas, armyManager;
	public GameObject dropoff, dropoffCanvas, unloadCanvas, unloadButton, finish, finishCanvas, obstacle, spinner, bobber, sprite;
	public GameObject[] vehicles, hideAll, bays, soldiers, inTruck, onGround, points;
	public Material[] paints;
	public Slider health, pickupSlider, dropoffSlider, finishSlider;
	public UIScript ui;
	public PlayerHandling player;
	public ArmyPersonsOnTruck army;
	public ArmyOffTruckManager unload;

	public Level()
	{
		// The stub's Raycast treats a Collider as a box of its localScale, so the road is a slab
		// 1000 wide and deep, from y -0.05 to 0.05.
		var road = Make("Road", 0, 0, 0, "road");
		road.AddComponent<Collider>();
		road.transform.localScale = new Vector3(1000, 0.1f, 1000);

		// Tagged "Player" and kinematic from the start; Program and the tests read isKinematic as
		// the sign that the truck is held still.
		truck = Make("Truck", 0, 1, 0, "Player");
		truck.transform.localScale = new Vector3(2, 2, 4);
		truck.AddComponent<Rigidbody>().isKinematic = true;
		truck.AddComponent<Collider>();
		truck.AddComponent<RCCCarControllerV2>();
		body = Make("Truck body", 0, 1, 0);
		body.transform.parent = truck.transform;
		body.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		// The paint picked depends on the "Vehicle" pref: the tests expect 2 to give paints[0], 3
		// to give paints[1], and 4 to leave the body's own material.
		paints = new[] { new Material(), new Material() };
		vehicles = new[] { Make("Truck A", active: false), Make("Truck B", active: false) };

		// The "MainCamera" tag is what the stub's Camera.main searches for.
		mainCamera = Make("Main Camera", 0, 4, -8, "MainCamera");
		mainCamera.AddComponent<Camera>();
		var parkingCamera = mainCamera.AddComponent<CamWhileParking>();
		mainCamera.AddComponent<SmoothFollow>();
		mainCamera.AddComponent<RCCCarCamera>();
		mainCamera.AddComponent<RCCCamManager>();
		rotateCamera = Make("Rotate Camera", active: false);

		objective = Make("Objective");
		objective.AddComponent<Text>();
		var typer = objective.AddComponent<TextTyper>();
		typer.asource = objective.AddComponent<AudioSource>();
		typer.SoundClip = new AudioClip();
		identify = Make("Identify");
		identify.AddComponent<Text>();
		var identifyTyper = identify.AddComponent<TextTyper1>();
		identifyTyper.typeSound1 = identify.AddComponent<AudioSource>();
		identifyTyper.typeClip = new AudioClip();

		ui = Make("UI").AddComponent<UIScript>();
		// Level time in seconds; the clock test expects "299" half a second after OK.
		ui.gametime = 300;
		ui.timeText = Label("Time");
		ui.timeText1 = Label("Time 2");
		ui.ScoreText = Label("Score");
		ui.mainTimeText = Label("Main time");
		ui.objective = objective;
		ui.objectiveText = objective.GetComponent<Text>();
		// Each chained assignment stores the same object in UIScript and in this Level, so tests
		// can check the panel the script shows.
		ui.dia_pause = pause = Make("Pause panel", active: false);
		ui.dia_success = success = Make("Success panel", active: false);
		ui.dia_failed = failed = Make("Failure panel", active: false);
		ui.controlCanvas = controlCanvas = Make("Control canvas", active: false);
		ui.loading = loading = Make("Loading", active: false);
		// Both HUD objects start hidden; the tests expect OK and the dialog OKs to show them and
		// the dialogs to hide them.
		ui.hideAll = hideAll = new[] { ui.timebar = Make("Time bar", active: false), ui.btn_pause = Make("Pause button", active: false) };
		ui.activeVehicles = vehicles;
		ui.rotateCamera = rotateCamera;
		ui.playerCar = truck;

		controls = Make("Control choice");
		carCanvas = Make("Car canvas");
		var canvas = carCanvas.AddComponent<Canvas>();
		// Starts disabled; each control-choice button is expected to turn it on.
		canvas.enabled = false;
		health = Make("Health").AddComponent<Slider>();
		health.value = 100;

		// Zones sit along x at 20, 40, 60, 80 and 120, each an 8×4×8 box around (x, 1, 0); the two
		// bays lie 2 units past the pickup and drop-off zones.
		pickup = Zone("Pickup zone", 40);
		bays = new[] { Make("Pickup bay", 42, 1, 0), Make("Drop-off bay", 82, 1, 0) };
		arrow = Make("Arrow", 0, 3, 0);
		var arrowDirection = arrow.AddComponent<ArrowDirection>();
		arrowDirection.destination = pickup.transform;
		// The "park1" and "parking" tags retarget the arrow, to bays[0] and bays[1] in the tests.
		park1 = Zone("Park1 zone", 20, "park1");
		parking = Zone("Parking zone", 60, "parking");

		player = truck.AddComponent<PlayerHandling>();
		player.rccCanvas = canvas;
		player.controlls = controls;
		player.PlayerHealth = health;
		player.showUI = ui;
		player.rotateCamera = rotateCamera;
		player.arrowTargetChange = arrowDirection;
		player.parkingAreas = bays;
		player.tex = paints;
		player.busTex = body;

		armyManager = Make("Army manager", tag: "Army Manager");
		army = armyManager.AddComponent<ArmyPersonsOnTruck>();
		soldiers = new GameObject[3];
		for (int i = 0; i < soldiers.Length; i++)
		{
			// Soldiers start at (45,1,4), (46,1,5) and (47,1,6) with the "ArmyPersonal" tag; their
			// walkers start disabled and are expected to end within 0.4 of the truck door.
			soldiers[i] = Make("Soldier " + (i + 1), 45 + i, 1, 4 + i, "ArmyPersonal");
			soldiers[i].AddComponent<CharacterController>();
			soldiers[i].AddComponent<Animator>();
			var walker = soldiers[i].AddComponent<AICheckingMovingBack>();
			walker.moveSpeed = 3;
			walker.enabled = false;
		}
		// The "p2" gate and the "p" truck door are the points the soldiers walk through; one test
		// moves the gate to check which way they face.
		points = new[] { Make("Gate", 43, 1, 3, "p2"), Make("Truck door", 41, 1, 1, "p") };
		army.armyMan = soldiers;
		army.playerCar = truck;
		army.playerCam = mainCamera;
		army.parkingArea = pickup;
		parkingCamera.armyPersonOnTruck = army;

		var park = pickup.AddComponent<ParkHere>();
		park.timeSlider = pickupSlider = Canvas("Pickup canvas", out pickupCanvas);
		park.parkCanvas = pickupCanvas;
		// At 20 per second the tests expect about 20 to go in one second in the zone.
		park.sliderReducingMultiplier = 20;
		park.playerCar = truck;
		park.mainCameraOfCar = mainCamera;

		unload = Make("Unload manager").AddComponent<ArmyOffTruckManager>();
		unload.armyPersonOnTruck = army;
		unload.armyManAlreadyInTruck = inTruck = new[] { Make("Soldiers in truck") };
		// One inactive group on the ground and one active group in the truck; UnloadArmy is
		// expected to swap which is shown.
		unload.armyMan = onGround = new[] { Make("Soldiers on ground", 84, 1, 4, active: false) };
		unload.uiScript = ui;
		dropoff = Zone("Drop-off zone", 80);
		var parkArmy = dropoff.AddComponent<ParkArmyHere>();
		parkArmy.timeSlider = dropoffSlider = Canvas("Drop-off canvas", out dropoffCanvas);
		parkArmy.parkCanvas = dropoffCanvas;
		parkArmy.sliderReducingMultiplier = 20;
		parkArmy.playerCar = truck;
		parkArmy.mainCameraOfCar = mainCamera;
		parkArmy.armyOffTruckManager = unload;
		parkArmy.unloadCanvas = unloadCanvas = Make("Unload canvas");
		parkArmy.unloadButton = unloadButton = Make("Unload button");

		finish = Zone("Finish zone", 120);
		var finishGame = finish.AddComponent<FinishGame>();
		finishGame.timeSlider = finishSlider = Canvas("Finish canvas", out finishCanvas);
		// Only the finish slider is given 100 here; the other sliders keep the Slider default of
		// 0.
		finishSlider.value = 100;
		finishGame.parkCanvas = finishCanvas;
		finishGame.sliderReducingMultiplier = 20;
		finishGame.uiScript = ui;

		// Untagged, so a hit on it costs the truck 10 health in the damage test.
		obstacle = Make("Barrel", 10, 1, 5);
		obstacle.AddComponent<Collider>();
		var rotation = (spinner = Make("Star", 30, 2, 5)).AddComponent<ObjectRotation>();
		// 90 degrees per second about y, so half a second turns it 45 degrees.
		rotation.speed = 90;
		rotation.y = true;
		(bobber = Make("Balloon", 50, 2, 5)).AddComponent<PingPongPosition>();
		// At x 100; with a 1920×1080 screen the test expects scale 1.0667 and position 106.67.
		sprite = Make("HUD sprite", 100, 0, 0);
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Multires>();
	}

	/// <summary>
	/// Objects made inactive here get their components only afterwards, so the stub wakes those
	/// components later, when SetActive(true) runs or a frame finds the object active.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	static Text Label(string name) => Make(name).AddComponent<Text>();

	static GameObject Zone(string name, float x, string tag = "Untagged")
	{
		var zone = Make(name, x, 1, 0, tag);
		// Sized by the collider's transform, which is the zone's own, so the box spans x±4, y from
		// -1 to 3 and z from -4 to 4.
		zone.AddComponent<Collider>().transform.localScale = new Vector3(8, 4, 8);
		return zone;
	}

	/// <summary>
	/// Returns the Slider and hands back its holder object through canvas, so callers keep both.
	/// </summary>
	static Slider Canvas(string name, out GameObject canvas) => (canvas = Make(name)).AddComponent<Slider>();

	/// <summary>Runs frames of 1/30 s for the given seconds.</summary>
	public static void Run(float seconds)
	{
		// t adds up in float steps, so Run(1) can take 30 or 31 frames; callers that must pass a
		// deadline give a little extra, such as 2.1 or 5.1.
		for (float t = 0; t < seconds; t += FrameLength)
			Engine.Frame(FrameLength);
	}

	/// <summary>Moves the truck into the zone: both get OnTriggerEnter with the other's Collider.</summary>
	public void Enter(GameObject zone)
	{
		// No frame runs here: the zone gets its message first, then the truck.
		truck.transform.position = zone.transform.position;
		zone.SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
		truck.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
	}

	/// <summary>Keeps the truck in the zone, OnTriggerStay every frame, until done or the seconds run out.</summary>
	public bool Stay(GameObject zone, float seconds, Func<bool> done)
	{
		// done is checked before each frame, so a condition already true runs no frame;
		// OnTriggerStay goes out before each frame.
		for (float t = 0; t < seconds && !done(); t += FrameLength)
		{
			zone.SendMessage("OnTriggerStay", truck.GetComponent<Collider>());
			Engine.Frame(FrameLength);
		}
		// True when done became true within the time, false on a timeout.
		return done();
	}

	/// <summary>Drives the truck out of the zone.</summary>
	public void Exit(GameObject zone)
	{
		// From a zone center at z 0, 10 units on z lands outside the box's ±4 half-depth, and the
		// exit messages follow.
		truck.transform.position += new Vector3(0, 0, 10);
		zone.SendMessage("OnTriggerExit", truck.GetComponent<Collider>());
		truck.SendMessage("OnTriggerExit", zone.GetComponent<Collider>());
	}
}
