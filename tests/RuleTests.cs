/*
 * Drives game scripts through scripted frames and checks the rules they are expected to keep:
 * clamps, fades, weighted rolls, grid placement, saved scores, menu settings, sprint fatigue,
 * distance colouring, music slots, ad callbacks and the mobile controls. Each test first resets
 * the world with Play.InProcess or Play.InMainScene, then moves time forward with Engine.Wait or
 * Engine.Frame and presses keys with Input.Set. Static fields such as NGUI.GUIFunctions,
 * Doctor.PatternChancesSum and Sounds.MusicInTimeOut outlive a single test, so a test that changes
 * one sets it before use or restores it afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, grouped, one path each.</summary>
public class RuleTests
{
	/// <summary>
	/// Gets the component from the object that Engine.Find returns for the name, so later asserts
	/// read the live component in the loaded scene.
	/// </summary>
	static T Find<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();

	[Fact]
	public void Util_AtLeastKeepsAFloorAndAtMostACeiling()
	{
		// AtLeast lifts values under the floor up to it (-0.5 becomes 0) and leaves values above
		// it alone; AtMost mirrors this at the ceiling.
		Assert.Equal(0, Util.AtLeast(-0.5f, 0));
		Assert.Equal(0.5f, Util.AtLeast(0.5f, 0));
		Assert.Equal(1, Util.AtMost(1.5f, 1));
		Assert.Equal(0.5f, Util.AtMost(0.5f, 1));
	}

	[Fact]
	public void Captions_FadeInHoldAndFadeOut_ThenClearTheirSlotAtFinalTime()
	{
		Play.InProcess();
		NGUI.StaticStyles = new[] { new GUIStyle() };
		NGUI.GUIFunctions = new NGUIParent[4];
		var caption = new NGUIText(2, new Rect(), 1, 2, 0, 1, new Color(1, 1, 1), "caption");
		NGUI.GUIFunctions[2] = caption;
		// Taken before any step so that MoveNext can show whether the caption's slot is still
		// being listened to after each step.
		var listen = NGUI.GUIListen(2);
		var alpha = new List<float>();
		foreach (var step in new[] { 0.5f, 2f, 1f, 5f })
		{
			caption.Execute(step);
			alpha.Add(NGUI.StaticStyles[0].normal.textColor.a);
			if (step < 5) Assert.True(listen.MoveNext());
		}
		// Alpha rises to full, falls back, and reaches zero on the last step, at which point the
		// slot is emptied and the listener ends.
		Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0f }, alpha);
		Assert.Null(NGUI.GUIFunctions[2]);
		Assert.False(listen.MoveNext());
	}

	[Fact]
	public void Doctor_RollsPatternsByWeight_FallsBackOnAnEdge_AndIgnoresAnOverlappingCooldown()
	{
		Play.InMainScene();
		var doctor = Find<Doctor>("Doctor");
		var rolls = new int[4];
		// The ranges are centred on 600, 500, 800 and 800, which sum to the 2700 rolls, so the
		// expected weights are in the ratio 6:5:8:8.
		for (int i = 0; i < 2700; i++) rolls[doctor.RollPattern()]++;
		Assert.InRange(rolls[0], 500, 700);
		Assert.InRange(rolls[1], 400, 600);
		Assert.InRange(rolls[2], 700, 900);
		Assert.InRange(rolls[3], 700, 900);
		var sum = Doctor.PatternChancesSum;
		// With a zero weight sum no roll falls inside an earlier band, and the roll lands on the
		// last pattern; the sum is restored because it is static.
		Doctor.PatternChancesSum = 0;
		Assert.Equal(3, doctor.RollPattern());
		Doctor.PatternChancesSum = sum;

		doctor.StartCoroutine(doctor.Cooldown(1));
		// The second, longer cooldown overlaps the first, yet after 1.1 s the flag is already
		// clear, so the first one to finish decides it.
		doctor.StartCoroutine(doctor.Cooldown(50));
		Engine.Wait(1.1f);
		Assert.False(doctor.Coolingdown);
	}

	[Fact]
	public void Spawner_PlacesOneGate_AndClampsTheGraveIntoTheGrid()
	{
		int clamped = 0;
		for (int seed = 1; seed <= 8; seed++)
		{
			Play.InMainScene(seed);
			var spawner = Find<Spawner>("Spawner");
			// Exactly one fence carries a GateScript.
			Assert.Single(spawner.Fences, f => f.GetComponent<GateScript>());
			var grave = spawner.TimmysGravePosition;
			Assert.InRange(grave.x, 0, 23);
			Assert.InRange(grave.y, 0, 23);
			// A coordinate of 0 or 23 marks a grave pulled onto the edge of the 24-cell grid.
			if (new[] { grave.x, grave.y }.Any(g => g == 0 || g == 23)) clamped++;
		}
		// Across eight seeds at least one grave is clamped and at least one is not.
		Assert.InRange(clamped, 1, 7);
	}

	[Fact]
	public void Game_SavesTheBestOnlyWhenHigher()
	{
		Play.InProcess();
		var game = new GameObject("Game").AddComponent<Game>();
		PlayerPrefs.SetInt("BestPumpkins", 5);
		Game.CollectedPumpkinsCnt = 3;
		game.SavePumpkins();
		// With a best of 5, a run of 3 is stored as the last count while the best stays at 5; a
		// run of 7 then raises both.
		Assert.Equal((3, 5), (PlayerPrefs.GetInt("Pumpkins"), PlayerPrefs.GetInt("BestPumpkins")));
		Game.CollectedPumpkinsCnt = 7;
		game.SavePumpkins();
		Assert.Equal((7, 7), (PlayerPrefs.GetInt("Pumpkins"), PlayerPrefs.GetInt("BestPumpkins")));
	}

	[Fact]
	public void StartMenu_QualityWrapsBothWays_AndSuggestsTheToggles()
	{
		Play.InProcess("Start Menu");
		Engine.Frame();
		var menu = Camera.main.GetComponent<StartMenu>();
		menu.qualityLevel = 5;
		// Quality levels run from 0 to 5, and stepping past either end wraps to the other.
		menu.NextQuality();
		Assert.Equal(0, menu.qualityLevel);
		menu.PreviousQuality();
		Assert.Equal(5, menu.qualityLevel);
		Assert.Contains("Quality : Fantastic", menu.QualityText.text);
		for (int level = 0; level < 6; level++)
		{
			menu.qualityLevel = level;
			menu.SuggestSettings();
			// Ambient occlusion and effects are suggested from level 2 upward, motion blur only at
			// exactly level 4; the cross objects follow the AO and MB toggles.
			Assert.Equal((level >= 2, level >= 2, level == 4), (menu.AO_On == 1, menu.EFF_On == 1, menu.MB_On == 1));
			Assert.Equal((level >= 2, level == 4), (menu.AO_Cross.activeSelf, menu.MB_Cross.activeSelf));
		}
	}

	[Fact]
	public void Player_SensitivityIsClamped_AndSprintIsBlocked3sAfterExhaustion()
	{
		Play.InMainScene();
		var sensivity = Find<Sensivity>("Player");
		// Sensitivity is clamped to 10 above and 0.5 below, and the lower bound is also what gets
		// saved under SensX and SensY.
		sensivity.AddSensivity(100);
		Assert.Equal((10f, 10f), (sensivity.M[0].sensitivityX, sensivity.M[1].sensitivityY));
		sensivity.AddSensivity(-100);
		Assert.Equal((0.5f, 0.5f), (PlayerPrefs.GetFloat("SensX"), PlayerPrefs.GetFloat("SensY")));

		var run = Find<Run>("Player");
		var motor = run.GetComponent<CharacterMotor>();
		Engine.Wait(3);
		run.enabled = true;
		Input.Set("left shift", true);
		Engine.Wait(1);
		// Sprinting raises forward speed to 6 and sideways speed to 4, while holding shift for 5.1
		// s more drops forward speed back to 3.
		Assert.Equal((6f, 4f), (motor.movement.maxForwardSpeed, motor.movement.maxSidewaysSpeed));
		Engine.Wait(5.1f);
		Assert.Equal(3f, motor.movement.maxForwardSpeed);
		Input.Set("left shift", false);
		Engine.Wait(2);
		Assert.Equal(1f, run.Fatigue, 1);
		Input.Set("left shift", true);
		Engine.Wait(0.5f);
		// Pressing shift 0.5 s later still gives 3 and 1.1 s later gives 6, so the sprint block
		// ends between those two moments.
		Assert.Equal(3f, motor.movement.maxForwardSpeed);
		Engine.Wait(0.6f);
		Assert.Equal(6f, motor.movement.maxForwardSpeed);
		Input.Set("left shift", false);
	}

	[Fact]
	public void Candle_BlowsOutOnlyBelowHalf()
	{
		var output = Play.InMainScene();
		GameObject.FindWithTag("Player").transform.position = GameObject.Find("CandleTrigger").transform.position;
		Engine.Wait(0.1f);
		var candle = Find<CandleLight>("Candle Light");
		candle.Dim = 0.55f;
		Engine.Wait(0.1f);
		// At 0.55 the candle stays lit; at 0.45 it goes out and the BlowCandle sound is logged.
		Assert.True(CandleLight.CandleOn && candle.light.enabled);
		candle.Dim = 0.45f;
		Engine.Wait(1.5f);
		Assert.False(CandleLight.CandleOn || candle.light.enabled);
		Assert.Contains("sound: BlowCandle", output.ToString());
	}

	[Fact]
	public void ClueNote_IsColouredByItsDistanceToTheGrave()
	{
		Play.InProcess();
		Spawner.SpawnedTimmysGrave = new GameObject("Grave").transform;
		var materials = new[] { "Near", "Close", "Far", "Farthest" }.Select(n => new Material { name = n }).ToArray();
		// The grave sits at the origin, so x is the distance; the pairs straddle the 70, 128 and
		// 200 borders, each border value falling in the farther band.
		var notes = new[] { 69.9f, 70, 127.9f, 128, 199.9f, 200 }.Select(x =>
		{
			var note = new GameObject("Note");
			note.transform.position = new Vector3(x, 0, 0);
			note.AddComponent<MeshRenderer>();
			note.AddComponent<ClueNote>().Materials = materials;
			return note.renderer;
		}).ToList();
		Engine.Wait(0.1f);
		Assert.Equal(new[] { "Near", "Close", "Close", "Far", "Far", "Farthest" }, notes.Select(n => n.material.name));
	}

	[Fact]
	public void Timmy_DoorsSlamOnlyPast25Degrees_AndACollectionMovedAwayIsCancelled()
	{
		var output = Play.InMainScene();
		var player = GameObject.FindWithTag("Player").transform;
		Vector3 near = new Vector3(-19, 0, 2), away = GameObject.Find("Level Center").transform.position;
		player.position = near;
		Engine.Wait(0.5f);
		player.position = away;
		Engine.Wait(1.5f);
		// Half a second near the door is too short for a slam, whereas two seconds brings exactly
		// one slam.
		Assert.DoesNotContain("DoorSlam", output.ToString());
		player.position = near;
		Engine.Wait(2);
		player.position = away;
		Engine.Wait(3);
		Assert.Single(Regex.Matches(output.ToString(), "sound: DoorSlam"));

		var pumpkin = Engine.Find("Pumpkins");
		foreach (var moved in new[] { 5, 3 })
		{
			player.position = pumpkin.transform.position;
			Input.Set("mouse 0", true);
			Engine.Wait(1);
			// After one second of holding, moving 5 units away cancels the pick-up, whereas moving
			// 3 still collects it.
			player.position += new Vector3(moved, 0, 0);
			Engine.Wait(2.5f);
			Input.Set("mouse 0", false);
			Engine.Frame();
			Assert.Equal(moved < 4, !pumpkin.activeSelf);
		}
	}

	[Fact]
	public void MusicChanger_SkipsEmptySlots_AndWaitsOutAMusicTimeOut()
	{
		Play.InProcess();
		var source = new GameObject("Music").AddComponent<AudioSource>();
		var music = source.gameObject.AddComponent<MusicChanger>();
		music.Source = source;
		music.inGame = true;
		// Slots 0 and 2 are empty; playback waits while MusicInTimeOut is set, then plays the one
		// clip, and 40 s later it is still track 1.
		music.Tracks = new[] { null, new AudioClip("Only", 60), null };
		music.TracksTimeouts = new[] { new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 1) };
		music.TracksVolumes = new[] { 1f, 1f, 1f };
		Sounds.MusicInTimeOut = true;
		Engine.Wait(1);
		Assert.False(source.isPlaying);
		Sounds.MusicInTimeOut = false;
		Engine.Wait(0.1f);
		Assert.True(source.isPlaying);
		Assert.Equal("Only", source.clip.name);
		Engine.Wait(40);
		Assert.Equal((1, "Only"), (music.CurrentTrack, source.clip.name));
	}

	[Fact]
	public void AdmobAdListener_ForwardsOnlyWithAJavaListener_AndUnsubscribesWhenDisabled()
	{
		var output = Play.InProcess();
		var ads = new GameObject("Ads");
		var listener = ads.AddComponent<AdmobAdListener>();
		AdmobAdAgent.OnReceiveAdInterstitial();
		listener.JavaListener = ads.AddComponent<JavaAdmobListener>();
		AdmobAdAgent.OnReceiveAd();
		AdmobAdAgent.OnAdHidden();
		listener.enabled = false;
		// Invoked through ?. since the delegate may be null once the disabled listener has
		// unsubscribed; the expected log shows nothing for this call.
		AdmobAdAgent.OnAdShown?.Invoke();
		Assert.Equal("scene: Empty\nlog: AdmobAdListener - OnReceiveAdInterstitial() Fired.\nlog: AdmobAdListener - OnReceiveAd() Fired.\n"
			+ "log: AdmobAdListener - OnAdHidden() Fired.\nlog: Java: ad hidden\n", output.ToString());
	}

	[Fact]
	public void MobileBranch_TogglesTheJoysticks_AndKnocksBackThroughFirstPersonControl()
	{
		Play.InMainScene(pc: false, intro: true);
		// GameObject.Find returns only active objects, so Engine.Find covers the joysticks while
		// they are hidden.
		var joysticks = GameObject.Find("JoySticks") ?? Engine.Find("JoySticks");
		Assert.False(joysticks.activeSelf);
		Input.Set("mouse 0", true);
		Engine.Frame();
		Input.Set("mouse 0", false);
		Engine.Wait(0.5f);
		Assert.True(joysticks.activeSelf);

		var doctor = Find<Doctor>("Doctor");
		var player = GameObject.FindWithTag("Player");
		doctor.StartCoroutine(doctor.JumpScare());
		Engine.Wait(0.4f);
		// 0.4 s into the jump scare the player is pushed back at 12.5 along -forward, its motor
		// velocity is zero and horizontal look sensitivity is 2.
		Assert.Equal(-12.5f * player.transform.forward, player.GetComponent<FirstPersonControl>().KnockBackVelocity);
		Assert.Equal(Vector3.zero, player.GetComponent<CharacterMotor>().movement.velocity);
		Assert.Equal(2f, player.GetComponent<MouseLook>().sensitivityX);
	}
}
