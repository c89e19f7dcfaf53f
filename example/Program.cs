/*
 * Plays level 2, or the scene given as the first argument, from briefing to drop-off by calling
 * the UI buttons and the Level trigger helpers, and prints the state after each step. Each step
 * waits on a condition with Stay, or on a fixed time with Run, before it reads the results.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Plays a level's main route as a player would and prints what the scripts did.</summary>
static class Program
{
	static void Main(string[] args)
	{
		// LoadLevel empties the stub scene and sets loadedLevel before the Level fills it; the
		// tests show scene 7 typing a briefing and scene 13 none.
		Application.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 2);
		var level = new Level();
		var truck = level.truck.GetComponent<Rigidbody>();
		var camera = level.mainCamera;
		// Ten seconds lets both text typers finish before their text is printed.
		Level.Run(10);
		Console.WriteLine($"Scene {Application.loadedLevel} briefing: {level.objective.GetComponent<Text>().text}");
		Console.WriteLine($"Identify prompt: {level.identify.GetComponent<Text>().text}");

		level.ui.BtnOk();
		level.player.SteeringControlls();
		Level.Run(1);
		Console.WriteLine($"OK: objective shown {level.objective.activeSelf}, controls shown {level.controlCanvas.activeSelf}, truck kinematic {truck.isKinematic}, clock {level.ui.timeText.text}, score {level.ui.ScoreText.text}");
		Console.WriteLine($"Steering wheel control: {level.truck.GetComponent<RCCCarControllerV2>().steeringWheelControl}, car canvas on {level.carCanvas.GetComponent<Canvas>().enabled}, choice panel shown {level.controls.activeSelf}");

		level.Enter(level.park1);
		level.Exit(level.park1);
		Level.Run(0.1f);
		Console.WriteLine($"Through park1: the arrow points at {level.arrow.GetComponent<ArrowDirection>().destination.gameObject.name}");

		level.Enter(level.pickup);
		// SmoothFollow coming on is taken as the sign that the truck has parked.
		level.Stay(level.pickup, 10, () => camera.GetComponent<SmoothFollow>().enabled);
		Console.WriteLine($"Pickup: slider {level.pickupSlider.value:0.0}, truck parked (kinematic {truck.isKinematic}), driving camera on {camera.GetComponent<RCCCarCamera>().enabled}, follow camera on {camera.GetComponent<SmoothFollow>().enabled}");
		// Each pass waits up to 20 s for the counter to pass the last count printed; the loop ends
		// on the first wait that times out, such as the one after 3 of 3.
		for (int reported = 0; level.Stay(level.pickup, 20, () => level.army.howManyManCounter > reported);)
		{
			reported = level.army.howManyManCounter;
			Console.WriteLine($"Soldiers reported in: {reported} of {level.army.howManyArmyMan}, at {string.Join(" ", Array.ConvertAll(level.soldiers, s => s.transform.position))}");
		}
		// Waits up to one second for the truck to be freed.
		level.Stay(level.pickup, 1, () => !truck.isKinematic);
		Console.WriteLine($"All aboard: truck kinematic {truck.isKinematic}, driving camera on {camera.GetComponent<RCCCarCamera>().enabled}, follow camera on {camera.GetComponent<SmoothFollow>().enabled}");
		level.Exit(level.pickup);
		// 2.1 s clears the 2 s after which the tests expect the pickup zone to be hidden.
		Level.Run(2.1f);
		Console.WriteLine($"Pickup zone shown: {level.pickup.activeSelf}");

		level.Enter(level.dropoff);
		level.Stay(level.dropoff, 10, () => level.unloadButton.activeSelf);
		Console.WriteLine($"Drop-off: slider {level.dropoffSlider.value:0.0}, truck kinematic {truck.isKinematic}, unload button shown {level.unloadButton.activeSelf}, unload canvas shown {level.unloadCanvas.activeSelf}");
		level.unload.UnloadArmy();
		Console.WriteLine($"Unload: soldiers in truck shown {level.inTruck[0].activeSelf}, on the ground shown {level.onGround[0].activeSelf}");
		// 5.1 s clears the 5 s after unloading at which the tests expect the success panel.
		Level.Run(5.1f);
		Console.WriteLine($"5 s later: success panel shown {level.success.activeSelf}, time scale {Time.timeScale}, totalScore {PlayerPrefs.GetInt("totalScore")}, unlockedLevels {PlayerPrefs.GetInt("unlockedLevels")}");

		// From scene 5 the tests expect Next to load scene 6.
		level.ui.Btn_Next();
		Console.WriteLine($"Next: loading shown {level.loading.activeSelf}, loaded scene {Application.loadedLevel}");
	}
}
