/*
 * Drives the game with scripted command strings given to Play.Run and then searches the returned
 * text log for lines such as "scene: ", "sound: ", "label: " and "pref ". The step constants below
 * build on one another, so later tests replay the earlier path before doing their own part. From
 * cuts the log at the first match of a marker, and nesting From calls checks that events happened
 * in order. Some tests instead load a scene in-process with Play.InProcess or Play.InMainScene,
 * step the stubbed Engine directly with Frame and Wait, and inspect objects and PlayerPrefs.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of ../shared/JOBS.md, through the example's scenes and commands.</summary>
public class JobTests
{
	/// <summary>
	/// AfterIntro waits 17 seconds after Play.ToGame, MeetDoctor adds the candle, Safety and an 8
	/// second wait, and Outside adds leaving the church, so a script built on Outside replays all
	/// of these steps first.
	/// </summary>
	const string AfterIntro = Play.ToGame + "wait 17;";
	const string MeetDoctor = AfterIntro + "walk CandleTrigger;walk Safety;wait 8;";
	const string Outside = MeetDoctor + "walk ChurchExited;wait 3;";

	/// <summary>
	/// Returns the log from the marker itself onwards, e.g. From("a\nscene: X\nb", "scene: X")
	/// gives "scene: X\nb"; if the marker is absent IndexOf gives -1 and Substring throws, so the
	/// test fails with an exception rather than an assertion.
	/// </summary>
	static string From(string output, string marker) => output.Substring(output.IndexOf(marker));

	/// <summary>
	/// Escaping makes brackets, dots and parentheses in the line match literally; matches are
	/// counted without overlap.
	/// </summary>
	static int Count(string output, string line) => Regex.Matches(output, Regex.Escape(line)).Count;

	[Fact]
	public void J1_FirstLaunchSeedsTheDefaultsOnce()
	{
		var prefs = Play.NewPrefs();
		var first = Play.Run("prefs", prefs);
		// Each pair is checked with a trailing newline so that, for example, "Quality=int:2"
		// cannot be satisfied by a longer value such as "Quality=int:20".
		foreach (var seeded in new[] { "Brightness=float:0", "Quality=int:2", "PlayIntro=int:1", "Pumpkins=int:0", "TutorialSeen=int:0",
			"SensX=float:2", "SensY=float:2", "PlayedBefore=int:1", "GameCompleted=int:0", "AO=int:1", "MotionBlur=int:0",
			"Effects=int:1", "ChangedAO=int:0", "ChangedMotionBlur=int:0", "ChangedEffects=int:0", "v1.4=int:1" })
			Assert.Contains("pref " + seeded + "\n", first);

		// Rewrites two saved values in the prefs file; the second run must print them unchanged,
		// which shows that the defaults are not written over existing keys.
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("Pumpkins=int:0", "Pumpkins=int:7").Replace("GameCompleted=int:0", "GameCompleted=int:3"));
		var second = Play.Run("prefs", prefs);
		Assert.Contains("pref Pumpkins=int:7\n", second);
		Assert.Contains("pref GameCompleted=int:3\n", second);

		// One frame lets the menu set its keys, then a second frame after adding DeletePlayerPrefs
		// must have removed them.
		Play.InProcess("Start Menu");
		Engine.Frame();
		Assert.True(PlayerPrefs.HasKey("PlayedBefore"));
		new GameObject("Wipe").AddComponent<DeletePlayerPrefs>();
		Engine.Frame();
		Assert.False(PlayerPrefs.HasKey("PlayedBefore") || PlayerPrefs.HasKey("v1.4") || PlayerPrefs.HasKey("Quality"));
	}

	[Fact]
	public void J2_StartMenuButtons()
	{
		var prefs = Play.NewPrefs();
		var menu = Play.Run("click Quit;show Quit;click Tutorial;button Next;button Close;button Store;show Main Camera;" + Play.ToGame + "prefs", prefs);
		Assert.Contains("quit\n", menu);
		// A partial line is used, so this fails only if Quit is shown active with exactly this
		// position prefix; any other state passes.
		Assert.DoesNotContain("Quit: active True, position (0.00, -1.50", menu);
		Assert.Contains("open URL: https://play.google.com/", menu);
		Assert.DoesNotContain("Main Camera: active True, position (0.00, 0.00, -8.00), rotation (-0.00, 0.00", menu);
		// Cutting at the store URL means the tutorial page, the loading scene and the saved
		// TutorialSeen flag must all appear after the Store button was pressed.
		var started = From(menu, "open URL");
		Assert.Contains("texture: Page 3", started);
		Assert.Contains("scene: MainSceneLoading", started);
		Assert.Contains("pref TutorialSeen=int:1", started);
		Assert.Contains("sound: Organ", menu);

		// The same prefs file is reused, so TutorialSeen is already 1 and Start must go to the
		// game without showing the first tutorial page.
		var seen = Play.Run("click Start;wait 0.4;show Main Camera;wait 0.2", prefs);
		Assert.DoesNotContain("texture: Page 1", seen);
		Assert.Contains("Main Camera", From(seen, "scene: Start Menu"));
		// The camera is shown after the menu scene and the loading scene follows that line, so
		// loading starts later than 0.4 seconds after Start.
		Assert.Contains("scene: MainSceneLoading", From(seen, "Main Camera: "));
	}

	[Fact]
	public void J3_OptionsAreChosenSavedAndKept()
	{
		var prefs = Play.NewPrefs();
		// Two steps up reach "Beautiful" and one step down gives "Good", which is saved as Quality
		// 3.
		var run = Play.Run("click Options;wait 1;show OptionsButtons;click QualityUp;click QualityUp;show MotionBlur Cross;click QualityDown;"
			+ "click AO;drag BrightnessSlider 20;click Back;wait 1;show AO Cross;prefs", prefs);
		Assert.Contains("OptionsButtons: active True, position (0.", run);
		Assert.Contains("Quality : Beautiful", run);
		Assert.Contains("MotionBlur Cross: active True", run);
		// The inner From finds the first "Good" and the outer one the following menu load, so the
		// checks apply only to the menu reloaded after Back.
		var reloaded = From(From(run, "Quality : Good"), "scene: Start Menu");
		Assert.Contains("Quality : Good", reloaded);
		Assert.Contains("AO Cross: active False", reloaded);
		Assert.Contains("pref Quality=int:3", reloaded);
		Assert.Contains("pref AO=int:0", reloaded);
		Assert.Contains("pref Brightness=float:0.78125", reloaded);
		// A fresh run on the same prefs file must read the saved quality back at start.
		var next = Play.Run("prefs", prefs);
		Assert.Contains("Quality : Good", next);
		Assert.Contains("pref Quality=int:3", next);
	}

	[Fact]
	public void J4_TheLoadingScreenShowsATipAndTheBannerThenLoadsTheGame()
	{
		var loading = From(Play.Run(Play.ToGame), "scene: MainSceneLoading");
		Assert.Contains("log: AdmobAdListener - OnAdShown() Fired.", loading);
		Assert.Contains("label: Loading . . .", loading);
		Assert.Contains("label: Tip: ", loading);
		// The trailing newline keeps "scene: MainSceneLoading" from matching, so the ad must be
		// hidden after the game scene itself has loaded.
		Assert.Contains("log: Java: ad hidden", From(loading, "scene: MainScene\n"));
	}

	[Fact]
	public void J5_TheOpeningPlaysOrIsSkippedByAClick()
	{
		var played = Play.Run(Play.ToGame + "wait 20;show Eyelid Top;walk CandleTrigger;show Candle Light");
		foreach (var caption in new[] { "The Great Plague of London", "31 October", "1666", "\"It is so dark... I need my candle...\"", "Grab the candle from your little shelf" })
			Assert.Contains(caption, played);
		Assert.Contains("Eyelid Top: active True, position (-18.70, 2.00", played);
		Assert.Contains("Candle Light: active True", played);

		// The outer cuts skip the first game and keep only what follows the second load of
		// MainScene after returning through Main Menu.
		var again = From(From(Play.Run(Outside + "key escape;button Main Menu;wait 1;click Start;wait 3.2;hold 0;show Timmy;wait 0.2;walk CandleTrigger;wait 10"),
			"button: Main Menu"), "scene: MainScene\n");
		Assert.DoesNotContain("label: 0/", again);
		// Checks start at the cutting sound, so the opening captions must not appear after the
		// click skipped it.
		var skipped = From(again, "sound: CuttingFlesh");
		Assert.Contains("Timmy: active True, position (-19.00, 0.00, -7.00)", skipped);
		Assert.DoesNotContain("31 October", skipped);
		Assert.DoesNotContain("1666", skipped);
		Assert.DoesNotContain("Grab the candle", skipped);

		Play.InMainScene();
		// Reads the private field on the player's Timmy by reflection; it must be false once the
		// main scene is running in-process.
		var waiting = typeof(Timmy).GetField("GeneratingWorldBullshit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.False((bool)waiting.GetValue(GameObject.FindWithTag("Player").GetComponent<Timmy>()));
	}

	[Fact]
	public void J6_TheCandleIsTakenBurnsDownAndIsRelitByAPumpkin()
	{
		var run = Play.Run(AfterIntro + "walk CandleTrigger;show Candle;show Candle Light;walk Safety;wait 8;walk ChurchExited;wait 10;show Candle Light;"
			+ "walk Pumpkins;hold 3.5;show Candle Light;wait 8");
		Assert.Contains("Candle: active False", run);
		var lit = From(run, "Candle Light:");
		// Only the first line after the marker is checked, so the state belongs to that one "show
		// Candle Light" line and not to a later one.
		Assert.Contains("light True", lit.Split('\n')[0]);
		var blown = From(lit, "sound: BlowCandle");
		Assert.Contains("light False", From(blown, "Candle Light:").Split('\n')[0]);
		// The relit check starts after the collected pumpkins label, so the light must be on again
		// after the pickup.
		var relit = From(From(blown, "Collected Pumpkins"), "Candle Light:");
		Assert.Contains("light True", relit);
		Assert.Contains("sound: BlowCandle", relit);
	}

	[Fact]
	public void J7_TheDoctorTurnsRunsOffAndTheHauntingBegins120sLater()
	{
		// The waits after reaching Safety add up to 0.9 + 7 + 112 = 119.9 seconds before Level
		// Center is shown, just short of the 120 seconds in the name.
		var run = Play.Run(AfterIntro + "walk Safety;wait 0.9;show Main Camera;show Timmy;wait 7;show Doctor;wait 112;show Level Center;wait 40");
		Assert.Contains("animator Doctor: Scripted_TurnAround", run);
		Assert.Contains("sound: PanicSwoosh", run);
		Assert.Matches(@"Main Camera: [^\n]*vignette [1-7]\.", run);
		Assert.Contains("Timmy: active True, position (-19.00, 0.00, -5.00), rotation (-0.00, 9.00", run);
		Assert.Contains("animator Doctor: Scripted_Run", run);
		Assert.DoesNotContain("Doctor: active True, position (-19.00, 0.00, 0.00)", run);
		var meeting = From(run, "animator Doctor: Scripted_Run");
		Assert.Matches("sound: (Night Theme|Dread)", meeting);
		// The pattern needs "Doctor: " directly before Idle or Run, so "Scripted_Run" does not
		// match; none may occur before the show at 119.9 seconds and one must occur during the 40
		// seconds after it.
		Assert.DoesNotMatch("animator Doctor: (Idle|Run)", meeting.Substring(0, meeting.IndexOf("Level Center: ")));
		Assert.Matches("animator Doctor: (Idle|Run)", From(meeting, "Level Center: "));
	}

	[Fact]
	public void J8_DoorsChurchAndOutside()
	{
		var run = Play.Run(MeetDoctor + "walk ChurchEntered;wait 4;walk Level Center;wait 5;show Outside;walk ChurchExited;wait 1;show Dust Storm;"
			+ "wait 11;walk ChurchEntered;wait 1;walk Level Center;wait 1;show Dust Storm");
		var doors = From(run, "animator Doctor: Scripted_Run");
		// Exactly two door slams must happen between the doctor's run and the show of Outside.
		Assert.Equal(2, Count(doors.Substring(0, doors.IndexOf("Outside:")), "sound: DoorSlam"));
		Assert.Contains("Outside: active False", doors);
		var outside = From(doors, "Outside:");
		Assert.Contains("sound: Grass Step", outside);
		Assert.Contains("Dust Storm: active True, position (-19.00, 0.00, 10.00)", outside);
		Assert.Contains("\"I have to get out of here...\"", outside);
		Assert.Contains("Find the graveyard gate", outside);
		var inside = From(outside, "Find the graveyard gate");
		Assert.Contains("sound: Wood Step", inside);
		Assert.Contains("Dust Storm: active True, position (-18.83, 0.19, -2.67)", inside);
	}

	[Fact]
	public void J9_TheGraveyardIsGeneratedAsTheOpeningStarts()
	{
		Play.InProcess();
		// PlayIntro is set before the scene starts so the opening plays; the Spawner is still
		// disabled until the first frame runs.
		PlayerPrefs.SetInt("PlayIntro", 1);
		Engine.Start("MainScene");
		var spawner = GameObject.Find("Spawner").GetComponent<Spawner>();
		Assert.False(spawner.enabled);
		Engine.Frame();
		Assert.True(spawner.enabled);
		Assert.Equal(48, spawner.Fences.Length);
		Assert.Single(spawner.Fences, f => f.GetComponent<GateScript>());
		var cells = spawner.Cells.Cast<GameObject>().ToList();
		// Cells is a two-dimensional array of 24 by 24, where an empty slot is null.
		Assert.Equal(24 * 24, cells.Count);
		Assert.InRange(cells.Count(c => c == null), 10, 60);
		Assert.InRange(cells.Count(c => c && c.name == "Tree(Clone)"), 25, 90);
		var grave = spawner.TimmysGravePosition;
		// Cells are indexed row first, so the grave at (x, y) sits at Cells[y, x]; ExcludedCells
		// already hold row first, which is why the grave appears among them as (y, x).
		Assert.Same(Spawner.SpawnedTimmysGrave, spawner.Cells[(int)grave.y, (int)grave.x].transform);
		foreach (var e in spawner.ExcludedCells)
			Assert.True(spawner.Cells[(int)e.x, (int)e.y] == null || e == new Vector2(grave.y, grave.x));
		// On each axis the grave lies on the border (0 or 23) or 3 to 9 cells from the gate, whose
		// position is scaled by 40/19 into cell units; a gate value of 9.5 gives 20, so the grave
		// may sit from 11 to 17 or from 23 to 29.
		foreach (var (at, gate) in new[] { (grave.x, spawner.GatePosition.x * 40 / 19f), (grave.y, spawner.GatePosition.y * 40 / 19f) })
			Assert.True(at == 0 || at == 23 || System.Math.Abs(at - gate) is >= 3 and <= 9);

		var regular = cells.Where(c => c && c.name == "Cell(Clone)").Select(c => c.GetComponent<Randomizer>()).ToList();
		// Between 15 and 45 percent of the regular cells must have no tree.
		Assert.InRange(regular.Count(r => !r.Tree) / (float)regular.Count, 0.15f, 0.45f);
		// One second lets the pumpkins be counted before the total is read.
		Engine.Wait(1);
		// Pumpkin objects carrying TotalPumpkins are left out, and each remaining pumpkin object's
		// name is parsed as its count, so the names must be integers summing to the game total.
		var counted = cells.Where(c => c).Select(c => c.GetComponent<Randomizer>()).Where(r => r && r.Pumpkins && !r.Pumpkins.GetComponent<TotalPumpkins>());
		Assert.True(Game.TotalPumpkinsCnt > 0);
		Assert.Equal(counted.Sum(r => int.Parse(r.Pumpkins.name)), Game.TotalPumpkinsCnt);
		var player = GameObject.FindWithTag("Player").transform;
		foreach (var cell in cells.Where(c => c))
			Assert.Equal(Vector3.Distance(cell.transform.position, player.position) <= 70, cell.activeSelf);
		var gatePosition = spawner.Fences.Single(f => f.GetComponent<GateScript>()).transform.position;
		foreach (var sign in regular.Where(r => r.Sign).Select(r => r.Sign.transform))
		{
			var to = gatePosition - sign.position;
			// The sign's right axis must point at the gate on the ground plane within about 8
			// degrees, since the cosine of 8.1 degrees is 0.99.
			Assert.True(Vector3.Dot(sign.right, new Vector3(to.x, 0, to.z).normalized) > 0.99f);
		}
		foreach (var note in Spawner.AllNotes)
		{
			var distance = Vector3.Distance(note.transform.position, Spawner.SpawnedTimmysGrave.position);
			// The note material follows distance bands from the grave; at 100 units, for example,
			// the first test fails and the second passes, giving "Close".
			Assert.Equal(distance < 70 ? "Near" : distance < 128 ? "Close" : distance < 200 ? "Far" : "Farthest", note.material.name);
		}
	}

	[Fact]
	public void J10_APumpkinIsCollectedByHoldingAndSaved()
	{
		// The log is cut at the first pumpkin counter label, so the checks cover only what follows
		// it.
		var run = From(Play.Run(Outside + "walk Pumpkins;hold 1;hold 3.5;wait 2;key escape;prefs"), "label: 0/");
		var cancelled = run.Substring(0, run.IndexOf("sound: ItemPickup"));
		// Two fill bar textures before the pickup sound mean the hold of 1 second showed the bar
		// and was cancelled before the hold of 3.5 seconds collected.
		Assert.Equal(2, Count(cancelled, "texture: Bar Fill"));
		var worth = Regex.Match(run, @"label: Collected Pumpkins : (\d)").Groups[1].Value;
		// If the label is missing the group value is empty, and this assertion catches that.
		Assert.NotEqual("", worth);
		Assert.Matches($"label: {worth}/[1-9]", run);
		Assert.Contains($"pref Pumpkins=int:{worth}\n", run);
		Assert.Contains($"pref BestPumpkins=int:{worth}\n", run);
	}

	[Fact]
	public void J11_TheDoctorHauntsByWeightedPatterns()
	{
		var run = From(Play.Run(MeetDoctor + "wait 400"), "animator Doctor: Scripted_Run");
		foreach (var seen in new[] { "animator Doctor: Idle", "sound: JumpScareSound", "texture: Scare", "sound: BlowCandle",
			"animator Doctor: Run", "sound: TensionSound", "texture: Red Splash", "sound: Lose Music", "scene: Lost" })
			Assert.Contains(seen, run);
	}

	[Fact]
	public void J12_LosingThenTryAgainOrBack()
	{
		var run = Play.Run(Outside + "walk Pumpkins;hold 3.5;wait 300;click Try Again;wait 3;walk Safety;wait 8;walk ChurchExited;wait 300;click Back;wait 1", seed: 2);
		var lost = From(run, "sound: Lose Music");
		foreach (var seen in new[] { "sound: SliceSound", "label: Sleep tight, Timothy", "label: 1656 - 1666", "label: Total Pumpkins Collected : 3",
			"scene: Lost", "text PumpkinsText: Pumpkins : 3", "text BestText: Best : 3", "OnPresentScreenInterstitial() Fired." })
			Assert.Contains(seen, lost);
		// The first game's pumpkin total is read from its first counter label.
		var total = int.Parse(Regex.Match(run, @"label: 0/(\d+)").Groups[1].Value);
		var again = From(lost, "scene: MainSceneLoading");
		Assert.Contains("scene: MainScene\n", again);
		Assert.DoesNotContain("The Great Plague of London", again);
		var totalAgain = int.Parse(Regex.Match(again, @"label: 0/(\d+)").Groups[1].Value);
		// Integer division sets the range, e.g. a total of 21 allows 10 to 31 in the second game.
		Assert.InRange(totalAgain, total / 2, total * 3 / 2);
		var back = From(again, "sound: Lose Music");
		Assert.Contains("text BestText: Best : 3", back);
		Assert.Contains("scene: Start Menu", back);

		Play.InMainScene();
		var eyelid = GameObject.Find("Eyelid Top").transform;
		// Starts Lose directly and times the eyelid: after 0.1 seconds it is part way down and by
		// 0.3 seconds it has settled between 0.05 and 0.06.
		Game.ThisGame.StartCoroutine(Game.ThisGame.Lose());
		Engine.Wait(0.1f);
		Assert.InRange(eyelid.localPosition.y, 0.1f, 0.45f);
		Engine.Wait(0.2f);
		Assert.InRange(eyelid.localPosition.y, 0.05f, 0.06f);
	}

	[Fact]
	public void J13_TheKeyOpensTheGateAndTheNoteShowsWithoutIt()
	{
		var output = Play.InMainScene();
		var player = GameObject.FindWithTag("Player").transform;
		var gate = Engine.Find("Gate").GetComponent<GateScript>();
		var key = Engine.Find("Key Box").GetComponent<KeyScript>();
		// Places the player the given distance along x from the target and lets the engine run for
		// the given seconds.
		void At(Transform t, float distance, float seconds)
		{
			player.position = t.position + new Vector3(distance, 0, 0);
			Engine.Wait(seconds);
		}
		At(gate.transform, 2, 1.1f);
		Assert.True(gate.Note.enabled);
		Assert.All(Spawner.AllNotes, n => Assert.True(n.enabled));
		At(gate.transform, 5, 1.1f);
		Assert.False(gate.Note.enabled);
		// A note switched off by hand must stay off even when the gate note turns on again.
		Spawner.AllNotes[0].enabled = false;
		At(gate.transform, 2, 1.1f);
		Assert.True(gate.Note.enabled);
		Assert.False(Spawner.AllNotes[0].enabled);

		// At 3 units the box opens without giving the key; only at 1 unit is the key obtained, and
		// at 6 units the box closes.
		At(key.transform, 3, 2);
		Assert.True(key.Open_);
		Assert.False(Game.KeyObtained);
		At(key.transform, 1, 0.1f);
		Assert.True(Game.KeyObtained);
		At(key.transform, 6, 2);
		Assert.False(key.Open_);
		Engine.Wait(10);
		Assert.Contains("Find the Key : Completed", output.ToString());
		Assert.Contains("\"How comes it was not a trap?\"", output.ToString());

		At(gate.transform, 8, 3.5f);
		Assert.True(gate.Open_);
		// Precision 0 compares the two yaw angles rounded to whole degrees, so the gate leaf must
		// have turned by at least about one degree.
		Assert.NotEqual(gate.transform.eulerAngles.y, gate.Gate1.eulerAngles.y, 0);
		At(gate.transform, 30, 3.5f);
		Assert.False(gate.Open_);
	}

	[Fact]
	public void J14_WinningCountsTheCompletionAndShowsTheWinScene()
	{
		var run = From(Play.Run(AfterIntro + "walk Win;wait 1.5;prefs;wait 1;prefs;wait 22;show Win Music;wait 4;show Win Music;click RateUs;click More;click Back;wait 1"),
			"scene: MainScene\n");
		var saved = From(run, "pref ");
		// No Win scene may load before the first prefs dump at 1.5 seconds, while the completion
		// count must already be saved there.
		Assert.DoesNotContain("scene: Win", run.Substring(0, run.IndexOf("pref ")));
		Assert.Contains("pref GameCompleted=int:1\n", saved);
		var win = From(saved, "scene: Win");
		Assert.StartsWith("scene: Win\nsound: Win Music\n", win);
		// The shown Win Music volume must be at least 0.1 and the very next line must be the
		// LoneHarvest sound.
		Assert.Matches(@"Win Music: [^\n]*volume 0\.[1-9][^\n]*\n[^\n]*sound: LoneHarvest", win);
		Assert.Matches(@"LoneHarvest\n[^\n]*volume 0\.[1-9]", win);
		Assert.Equal(2, Count(win, "open URL: https://play.google.com/"));
		Assert.Contains("scene: Start Menu", win);
	}

	[Fact]
	public void J15_PauseStopsTimeAndResumes()
	{
		var run = From(Play.Run(Play.ToGame + "wait 1;key escape;wait 10;show Timmy;key escape;wait 6;key escape;button Main Menu;wait 1"), "scene: MainScene\n");
		var paused = From(run, "button: Resume");
		Assert.Contains("button: Main Menu", paused);
		// While paused for 10 seconds no opening caption may appear before Timmy is shown; the
		// caption comes only after resuming.
		Assert.DoesNotContain("31 October", paused.Substring(0, paused.IndexOf("Timmy: ")));
		Assert.Contains("label: 31 October", From(paused, "Timmy: "));
		Assert.Contains("scene: Start Menu", From(paused, "label: 31 October"));
	}

	[Fact]
	public void J16_SprintRunsOutOfBreath()
	{
		var run = Play.Run(Outside + "key left shift 5.5;key left shift 1");
		Assert.Contains("label:  *Heavy breathing* ", run);
		// Holding left shift for 5.5 seconds alone must not cause heavy breathing, while an extra
		// second does.
		Assert.DoesNotContain("label:  *Heavy breathing* ", Play.Run(Outside + "key left shift 5.5"));
	}

	[Fact]
	public void J17_SensitivityStepsAndIsLoadedAtTheNextStart()
	{
		var prefs = Play.NewPrefs();
		// Two steps up from 2 print as 2.1999998 because of float rounding.
		Assert.Contains("pref SensX=float:2.1999998\npref SensY=float:2.1999998", Play.Run(AfterIntro + "key ];key ];prefs", prefs));
		// A new run reads 2.1999998 back and one step down gives 2.1, which shows the saved
		// sensitivity was loaded at the next start.
		Assert.Contains("pref SensX=float:2.1\npref SensY=float:2.1", Play.Run("click Start;wait 18;key [;prefs", prefs));
	}

	[Fact]
	public void J18_FullScreenTogglesAtTheHighestResolution()
	{
		Assert.Contains("screen: full\nscreen: 1920 x 1080\nscreen: windowed\n", Play.Run("key f;key f"));
	}

	[Fact]
	public void J19_FootstepsOnWoodAndGrassAndScarySteps()
	{
		var run = From(Play.Run(MeetDoctor + "walk ChurchExited;walk Pumpkins;wait 60"), "scene: MainScene\n");
		Assert.Contains("sound: Wood Step", run);
		var outside = From(run, "sound: Grass Step");
		Assert.DoesNotContain("sound: Wood Step", outside);
		Assert.Contains("sound: Scary Steps", outside);
	}

	[Fact]
	public void J20_TheAtmosphereAndTheSceneEffects()
	{
		var output = Play.InMainScene(brightness: 1);
		var atmosphere = GameObject.Find("Atmoshpere").GetComponent<Atmoshpere>();
		var player = GameObject.FindWithTag("Player").transform;
		var moon = GameObject.Find("Moon").transform;
		// With brightness 1 the ambient red is 0.05 plus 0.2, and reaching the candle trigger adds
		// another 0.05.
		Assert.Equal(0.05f + 0.2f, RenderSettings.ambientLight.r, 3);
		player.position = GameObject.Find("CandleTrigger").transform.position;
		Engine.Wait(0.1f);
		Assert.Equal(0.05f + 0.2f + 0.05f, RenderSettings.ambientLight.r, 3);
		player.position = GameObject.Find("Safety").transform.position;
		Engine.Wait(210);
		Assert.InRange(atmosphere.Progress, 0.07f, 0.11f);
		var flat = moon.position - player.position;
		Assert.Equal(44.13f, new Vector3(flat.x, 0, flat.z).magnitude, 2);
		// The moon height is expected to fall by 0.01 per second of game time from 40.
		Assert.Equal(40 - 0.01f * Time.time, moon.position.y, 1);

		Assert.True(Vector3.Dot(GameObject.Find("Bilboard").transform.forward, (player.position - GameObject.Find("Bilboard").transform.position).normalized) > 0.99f);
		Assert.InRange(GameObject.Find("ScaleInterpolationY").transform.localScale.y, 0.21f, 0.23f);
		var swing = GameObject.Find("Swing").transform.localEulerAngles;
		Assert.Equal(296.7f, swing.y, 1);
		Assert.True(swing.z <= 15.01f || swing.z >= 344.99f);
		Assert.Null(GameObject.Find("Fog Cards"));
		Assert.Equal(0, Terrain.activeTerrain.detailObjectDensity);
		Assert.Same(player, GameObject.Find("Breath").transform.parent);
		Assert.Null(GameObject.Find("Bell"));
		Assert.Contains("sound: Church Bell", output.ToString());
		Assert.Equal(3100, GameObject.Find("Stained Glass").GetComponent<ClipOrder>().Mat.renderQueue);
		Assert.Null(GameObject.Find("FastMaterials").GetComponent<FastMaterials>());
		Assert.InRange(GameObject.Find("Altar Candle").GetComponent<Light>().range, 14, 16);
	}

	[Fact]
	public void J21_MenuMusicPlaysItsTracksInTurn()
	{
		var tracks = Regex.Matches(Play.Run("wait 150"), "sound: (.*)").Select(m => m.Groups[1].Value).ToList();
		// Every sound line is captured, so no other sound may play in 150 seconds on the menu and
		// the two tracks must alternate exactly.
		Assert.Equal(new[] { "Organ", "Menu Theme", "Organ", "Menu Theme" }, tracks);
	}

	[Fact]
	public void J22_OneAdListenerOutlivesSceneLoads()
	{
		var run = Play.Run(Play.ToGame + "wait 1;key escape;button Main Menu;wait 1;click Start;wait 1");
		// Loading the game twice must give exactly two shown logs from each side, so the listener
		// may not be doubled by the second scene load.
		Assert.Equal(2, Count(run, "log: AdmobAdListener - OnAdShown() Fired."));
		Assert.Equal(2, Count(run, "log: Java: ad shown"));
	}
}
