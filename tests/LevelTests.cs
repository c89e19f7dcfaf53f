/*
 * Tests one level scene by scene: each test loads a scene, builds a fresh Level, presses UI
 * buttons or sends trigger and collision messages, runs frames, and asserts on the objects,
 * sliders, Time.timeScale, PlayerPrefs and the captured console. The stub engine, PlayerPrefs,
 * Time, Screen and the ad flag are static, so the constructor resets them before every test and
 * the tests run one at a time. Play is the usual start: one frame so the scripts wake, then OK.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the example's level and drives it as the example does.</summary>
public class LevelTests
{
	Level level;
	readonly StringWriter log = new StringWriter();

	public LevelTests()
	{
		foreach (var key in new[] { "Vehicle", "SelectedTruck", "totalScore", "unlockedLevels" })
			PlayerPrefs.SetInt(key, 0);
		Time.timeScale = 1;
		Advertisement.ready = true;
		Screen.width = 800;
		Screen.height = 480;
		// Debug.Log in the stubs writes to the console, so the ad calls can be found in log.
		Console.SetOut(log);
		Load(2);
	}

	void Load(int scene)
	{
		Application.LoadLevel(scene);
		level = new Level();
	}

	void Play()
	{
		// The first frame runs Awake and Start, which the stub puts off until a frame, before OK
		// is pressed.
		Engine.Frame(Level.FrameLength);
		level.ui.BtnOk();
	}

	bool Kinematic => level.truck.GetComponent<Rigidbody>().isKinematic;

	[Fact]
	public void Briefing_TypesTheLoadedScenesTextOneLetterPerPause()
	{
		Load(7);
		level.objective.GetComponent<TextTyper>().letterPause = 0.5f;
		// At 0.5 s per letter, 1.2 s is expected to give exactly three letters.
		Level.Run(1.2f);
		var text = level.objective.GetComponent<Text>();
		Assert.Equal("Hel", text.text);
		Level.Run(60);
		Assert.Equal("Hello! Commorade Your Duty is to Transport the armours from arsenal and Casern to Frontier.", text.text);
		// One click is expected per typed letter, so the count equals the text length.
		Assert.Equal(text.text.Length, level.objective.GetComponent<AudioSource>().played.Count);
	}

	[Fact]
	public void Briefing_OtherSceneTypesNothing()
	{
		Load(13);
		Level.Run(1);
		Assert.Null(level.objective.GetComponent<Text>().text);
	}

	[Fact]
	public void IdentifyPrompt_TypesWithAClickPerLetter()
	{
		Level.Run(5);
		Assert.Equal("Identify !! Your Self..", level.identify.GetComponent<Text>().text);
		// 23 is the length of the prompt, one click per letter.
		Assert.Equal(23, level.identify.GetComponent<AudioSource>().played.Count);
	}

	[Fact]
	public void Ok_StartsTheLevelWithTheSelectedTruck()
	{
		PlayerPrefs.SetInt("SelectedTruck", 1);
		Play();
		Level.Run(0.5f);
		Assert.False(level.objective.activeSelf);
		Assert.True(level.controlCanvas.activeSelf);
		Assert.False(Kinematic);
		// A game time below 300 shows the clock has begun counting down.
		Assert.True(level.ui.gametime < 300);
		Assert.All(level.hideAll, g => Assert.True(g.activeSelf));
		Assert.False(level.vehicles[0].activeSelf);
		Assert.True(level.vehicles[1].activeSelf);
	}

	[Fact]
	public void Ok_SelectedTruckOutOfRangeSwitchesNoVehicleOn()
	{
		// Index 2 is past the two-element vehicles array.
		PlayerPrefs.SetInt("SelectedTruck", 2);
		Play();
		Assert.All(level.vehicles, g => Assert.False(g.activeSelf));
	}

	[Fact]
	public void DialogOks_BringTheGameBack()
	{
		Play();
		foreach (Action ok in new Action[] { level.ui.BtnOk2, level.ui.BtnOk4, level.ui.BtnOk3 })
		{
			// Each round stops time, hides the HUD and freezes the truck first, so each OK has
			// something to undo.
			Time.timeScale = 0;
			level.ui.DeactiveActiveAll(false);
			level.truck.GetComponent<Rigidbody>().isKinematic = true;
			ok();
			Assert.Equal(1, Time.timeScale);
			Assert.All(level.hideAll, g => Assert.True(g.activeSelf));
		}
		Assert.False(Kinematic);
	}

	[Fact]
	public void ControlChoice_EnablesTheCarCanvasSetsTheModeAndHidesThePanel()
	{
		Engine.Frame(Level.FrameLength);
		var car = level.truck.GetComponent<RCCCarControllerV2>();
		var canvas = level.carCanvas.GetComponent<Canvas>();
		foreach (Action choose in new Action[] { level.player.ButtonControlls, level.player.AccelerometerContolls, level.player.SteeringControlls })
		{
			canvas.enabled = false;
			level.controls.SetActive(true);
			choose();
			Assert.True(canvas.enabled);
			Assert.False(level.controls.activeSelf);
			// Delegate equality compares the target and the method, so this picks out the button
			// mode, where both steering flags stay off.
			if (choose == level.player.ButtonControlls)
				Assert.False(car.useAccelerometerForSteer || car.steeringWheelControl);
		}
		Assert.True(car.useAccelerometerForSteer);
		Assert.True(car.steeringWheelControl);
	}

	[Theory]
	[InlineData(2, 0)]
	[InlineData(3, 1)]
	[InlineData(4, -1)]
	public void Paint_FollowsTheVehiclePref(int vehicle, int paint)
	{
		PlayerPrefs.SetInt("Vehicle", vehicle);
		var renderer = level.body.GetComponent<MeshRenderer>();
		var before = renderer.sharedMaterial;
		Engine.Frame(Level.FrameLength);
		Assert.Same(paint < 0 ? before : level.paints[paint], renderer.sharedMaterial);
	}

	[Fact]
	public void Clock_CountsDownOnTheHudAndFailsWhenItRunsOut()
	{
		Play();
		level.ui.score = 7;
		Level.Run(0.5f);
		Assert.Equal("299", level.ui.timeText.text);
		Assert.Equal("7", level.ui.ScoreText.text);
		// With 0.5 s left, one second runs the clock out; the rotate camera shows at once, the
		// failure panel only about four seconds later.
		level.ui.gametime = 0.5f;
		Level.Run(1);
		Assert.True(level.rotateCamera.activeSelf);
		Assert.False(level.failed.activeSelf);
		Level.Run(4);
		Assert.True(level.failed.activeSelf);
	}

	[Fact]
	public void Damage_UntaggedHitsCostTenSoldiersNoneAndZeroHealthFails()
	{
		Play();
		level.truck.SendMessage("OnCollisionEnter", new Collision { gameObject = level.obstacle });
		level.truck.SendMessage("OnCollisionEnter", new Collision { gameObject = level.soldiers[0] });
		// The barrel costs 10 and the tagged soldier nothing, so 100 drops to 90.
		Assert.Equal(90, level.health.value);
		level.health.value = 10;
		level.truck.SendMessage("OnCollisionEnter", new Collision { gameObject = level.obstacle });
		Level.Run(0.1f);
		Assert.True(level.rotateCamera.activeSelf);
		Level.Run(4);
		Assert.True(level.failed.activeSelf);
	}

	[Fact]
	public void Crash_AFlippedTruckFails()
	{
		Play();
		Level.Run(1);
		Assert.False(level.rotateCamera.activeSelf);
		// 180 degrees about z turns the truck upside down.
		level.truck.transform.Rotate(0, 0, 180);
		Level.Run(0.1f);
		Assert.True(level.rotateCamera.activeSelf);
		Level.Run(4);
		Assert.True(level.failed.activeSelf);
	}

	[Fact]
	public void Arrow_TurnsTowardItsDestinationAndZonesRetargetIt()
	{
		Engine.Frame(Level.FrameLength);
		var arrow = level.arrow.GetComponent<ArrowDirection>();
		var toPickup = (level.pickup.transform.position - level.arrow.transform.position).normalized;
		// The arrow's forward, rotation applied to (0,0,1), must point at the pickup zone to
		// within 1e-3.
		Assert.True((level.arrow.transform.rotation * new Vector3(0, 0, 1) - toPickup).magnitude < 1e-3f);
		level.Enter(level.parking);
		Assert.Same(level.bays[1].transform, arrow.destination);
		level.Enter(level.park1);
		Assert.Same(level.bays[0].transform, arrow.destination);
	}

	[Fact]
	public void Pickup_ParksTheTruckWalksTheSoldiersAboardAndFreesIt()
	{
		Play();
		level.Enter(level.pickup);
		Assert.True(level.Stay(level.pickup, 6, () => Kinematic));
		Assert.False(level.mainCamera.GetComponent<RCCCarCamera>().enabled);
		Assert.True(level.Stay(level.pickup, 20, () => !Kinematic));
		Assert.Equal(3, level.army.howManyManCounter);
		Assert.All(level.soldiers, s => Assert.True((s.transform.position - level.points[1].transform.position).magnitude < 0.4f));
		Assert.True(level.mainCamera.GetComponent<RCCCarCamera>().enabled);
		Assert.True(level.mainCamera.GetComponent<RCCCamManager>().enabled);
		Assert.False(level.mainCamera.GetComponent<SmoothFollow>().enabled);
		Assert.True(level.pickup.activeSelf);
		Level.Run(2.1f);
		Assert.False(level.pickup.activeSelf);
	}

	[Fact]
	public void Pickup_WalkersFaceTheWayTheyWalk()
	{
		foreach (var soldier in level.soldiers)
			soldier.transform.position = new Vector3(30, 1, 10);
		// Soldiers at x 30 and the gate at x 60 make them walk toward +x, so their forward should
		// be near (1,0,0).
		level.points[0].transform.position = new Vector3(60, 1, 10);
		Play();
		level.Enter(level.pickup);
		level.Stay(level.pickup, 8, () => false);
		Assert.All(level.soldiers, s =>
		{
			var facing = s.transform.rotation * new Vector3(0, 0, 1);
			Assert.True(facing.x > 0.9f && Math.Abs(facing.z) < 0.05f, facing.ToString());
		});
	}

	[Fact]
	public void Pickup_OnlyThePlayerLeavingRefillsTheSlider()
	{
		Play();
		level.Enter(level.pickup);
		level.Stay(level.pickup, 1, () => false);
		// A soldier's exit must not refill the slider, which stays near 80 after one second at 20
		// per second.
		level.pickup.SendMessage("OnTriggerExit", level.soldiers[0].GetComponent<Collider>());
		Assert.InRange(level.pickupSlider.value, 75, 85);
		level.Exit(level.pickup);
		Assert.Equal(100, level.pickupSlider.value);
	}

	[Fact]
	public void DropOff_ParksShowsUnloadAndWinsFiveSecondsAfterUnloading()
	{
		Play();
		level.Enter(level.dropoff);
		Assert.True(level.Stay(level.dropoff, 6, () => level.unloadButton.activeSelf));
		Assert.True(Kinematic);
		Assert.True(level.unloadCanvas.activeSelf);
		level.unload.UnloadArmy();
		Assert.False(level.inTruck[0].activeSelf);
		Assert.True(level.onGround[0].activeSelf);
		// 4.9 s and then 0.2 s more bracket the 5 s after unloading.
		Level.Run(4.9f);
		Assert.False(level.success.activeSelf);
		Level.Run(0.2f);
		Assert.True(level.success.activeSelf);
	}

	[Fact]
	public void DropOff_OnlyThePlayerLeavingResetsSliderAndHidesTheUnloadUi()
	{
		Play();
		level.Enter(level.dropoff);
		level.Stay(level.dropoff, 6, () => level.unloadButton.activeSelf);
		level.dropoff.SendMessage("OnTriggerExit", level.soldiers[0].GetComponent<Collider>());
		Assert.True(level.unloadButton.activeSelf && level.unloadCanvas.activeSelf);
		level.Exit(level.dropoff);
		Assert.Equal(100, level.dropoffSlider.value);
		Assert.False(level.unloadButton.activeSelf);
		Assert.False(level.unloadCanvas.activeSelf);
	}

	[Fact]
	public void Finish_StayingWinsAndLeavingRefills()
	{
		Play();
		level.Enter(level.finish);
		level.Stay(level.finish, 1, () => false);
		level.Exit(level.finish);
		Assert.Equal(100, level.finishSlider.value);
		level.Enter(level.finish);
		// After the refill to 100, 20 per second takes 5 s, inside the 6 s allowed.
		Assert.True(level.Stay(level.finish, 6, () => level.success.activeSelf));
		Assert.True(level.finishSlider.value < 0.1f);
	}

	[Fact]
	public void Win_StopsTimeShowsSuccessAndScoresOnce()
	{
		Load(5);
		Engine.Frame(Level.FrameLength);
		// Before OK the game is not running, so no win is expected to register.
		level.ui.Dia_Success();
		Assert.False(level.success.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("totalScore"));
		level.ui.BtnOk();
		level.ui.Dia_Success();
		// A second win call must not add to the score, so totalScore stays at 200.
		level.ui.Dia_Success();
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.success.activeSelf);
		Assert.All(level.hideAll, g => Assert.False(g.activeSelf));
		Assert.Contains("interstitial", log.ToString());
		Assert.Equal(200, PlayerPrefs.GetInt("totalScore"));
		Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevels"));
	}

	[Fact]
	public void Win_NeverLowersUnlockedLevels()
	{
		// A stored value above what this win would set must be kept.
		PlayerPrefs.SetInt("unlockedLevels", 7);
		Load(5);
		Play();
		level.ui.Dia_Success();
		Assert.Equal(7, PlayerPrefs.GetInt("unlockedLevels"));
	}

	[Fact]
	public void Lose_StopsTimeAndShowsFailureOnlyWhileTheGameRuns()
	{
		Engine.Frame(Level.FrameLength);
		level.ui.Dia_Failed();
		Assert.False(level.failed.activeSelf);
		level.ui.BtnOk();
		level.ui.Dia_Failed();
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.failed.activeSelf);
		Assert.All(level.hideAll, g => Assert.False(g.activeSelf));
		Assert.Contains("interstitial", log.ToString());
		// Once a dialog has shown, neither dialog may show again, even with its panel hidden.
		level.failed.SetActive(false);
		level.ui.Dia_Failed();
		level.ui.Dia_Success();
		Assert.False(level.failed.activeSelf || level.success.activeSelf);
	}

	[Fact]
	public void Pause_StopsTimeShowsAnAdAndResumeUndoesIt()
	{
		Play();
		level.ui.Btn_Paused();
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.pause.activeSelf);
		Assert.All(level.hideAll, g => Assert.False(g.activeSelf));
		Assert.Contains("video ad", log.ToString());
		level.ui.Btn_Resume();
		Assert.Equal(1, Time.timeScale);
		Assert.False(level.pause.activeSelf);
		Assert.All(level.hideAll, g => Assert.True(g.activeSelf));
	}

	[Fact]
	public void Pause_ShowsTheVideoAdOnceItIsReadyWhilePaused()
	{
		Play();
		// Time.timeScale is 0 while paused, so the stub's Time.time stands still; only per-frame
		// or real-time waits can go on to show the ad.
		Advertisement.ready = false;
		level.ui.Btn_Paused();
		Level.Run(1);
		Assert.DoesNotContain("video ad", log.ToString());
		Advertisement.ready = true;
		Level.Run(1);
		Assert.Contains("video ad", log.ToString());
	}

	[Fact]
	public void Scenes_ButtonsLoadTheirScenesWithTheLoadingPanel()
	{
		Load(5);
		Play();
		// Each button and the scene index it is expected to load; from scene 5, Restart gives 5
		// and Next 6.
		var loads = new (Action button, int scene)[] { (level.ui.Btn_Restart, 5), (level.ui.Btn_Next, 6), (level.ui.Btn_MainMenu, 0), (level.ui.BtnLevels, 2) };
		foreach (var (button, scene) in loads)
		{
			Time.timeScale = 0;
			button();
			Assert.Equal(scene, Application.loadedLevel);
			Assert.True(level.loading.activeSelf);
			// Time.timeScale is not checked after Levels.
			if (scene != 2)
				Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void Motion_SpinsAboutFlaggedAxesAndBobs()
	{
		// 15 frames are half a second: 90 degrees per second gives 45, so forward becomes (√½, 0,
		// √½).
		for (int i = 0; i < 15; i++)
			Engine.Frame(Level.FrameLength);
		var facing = level.spinner.transform.rotation * new Vector3(0, 0, 1);
		Assert.True((facing - new Vector3(MathF.Sqrt(0.5f), 0, MathF.Sqrt(0.5f))).magnitude < 1e-3f);
		float height = level.bobber.transform.position.y;
		Level.Run(0.5f);
		Assert.NotEqual(height, level.bobber.transform.position.y);
	}

	[Fact]
	public void ScreenFit_TurnsToLandscapeAndScalesTheSprite()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		Screen.orientation = ScreenOrientation.Portrait;
		Engine.Frame(Level.FrameLength);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		// 106.67 is the sprite's x of 100 times 1.0667; 960 is 400 × 1920 / 800 and 540 is 240 ×
		// 1080 / 480.
		Assert.Equal(1.0667f, level.sprite.transform.localScale.x, 3);
		Assert.Equal(106.67f, level.sprite.transform.localPosition.x, 2);
		Assert.Equal(960, Utils.getX(400), 3);
		Assert.Equal(540, Utils.getY(240), 3);
	}
}
