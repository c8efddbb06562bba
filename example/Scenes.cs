// The five scenes that the scripts load, built as Unity would load them from their files: objects
// with the names, tags and components that the scripts look up, inspector references set, and
// blank named placeholders for textures, clips and materials.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Masks are built from this layer index: 1 &lt;&lt; Walls is 256, the Mask value given to both
	/// the candle and the doctor.
	/// </summary>
	const int Walls = 8;

	public static void Register()
	{
		// Engine.Load runs the builder on every load of the scene, so a reloaded scene gets fresh
		// objects and fresh field values.
		Engine.Scenes["Start Menu"] = StartMenu;
		Engine.Scenes["MainSceneLoading"] = Loading;
		Engine.Scenes["MainScene"] = MainScene;
		Engine.Scenes["Lost"] = Lost;
		Engine.Scenes["Win"] = Win;
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		// The parent is set before localPosition, so coordinates are relative to the parent. For
		// example, "Back" at (0, -1) under OptionsButtons at x 30 lands at world (30, -1, 0).
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
	{
		// The setter runs during the build, and Engine.Load awakens objects only after the builder
		// returns. So every field set here is in place before the component's Awake, as serialized
		// inspector values would be.
		var c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Button(string name, float x, float y, Transform parent, float radius = 0.45f)
	{
		var g = Make(name, x, y, 0, parent);
		// This is a solid sphere, not a trigger, so a ray from the camera can hit it. With the
		// 0.45 default, buttons one unit apart leave a 0.1 gap between them.
		g.Add<SphereCollider>(c => c.radius = radius);
		return g;
	}

	static GameObject Trigger(string name, float x, float y, float z, float radius = 1, Transform parent = null)
	{
		var g = Make(name, x, y, z, parent);
		// Engine.Triggers tests character controllers only against colliders with isTrigger set.
		// This flag is what lets the player's controller raise OnTriggerEnter here.
		g.Add<SphereCollider>(c => { c.radius = radius; c.isTrigger = true; });
		return g;
	}

	static AudioSource Source(string name, Transform parent, float length = 2, bool loop = false) =>
		Make(name, 0, 0, 0, parent).Add<AudioSource>(a => { a.clip = new AudioClip(name, length); a.loop = loop; });

	static Texture2D Tex(string name) => new Texture2D { name = name };

	static Camera MainCamera(float z = 0, Transform parent = null) =>
		Make("Main Camera", 0, parent ? 1.5f : 0, z, parent, "MainCamera").Add<Camera>();

	static void Ngui()
	{
		Make("NGUI", 0, 0, 0).Add<NGUI>(n =>
		{
			n.Styles = new[] { new GUIStyle(), new GUIStyle() };
			n.Colors = new[] { new Color(1, 1, 1), new Color(0.8f, 0.8f, 0.8f), new Color(0.7f, 0, 0), new Color(1, 1, 0.8f), new Color(1, 0.9f, 0.5f), new Color(1, 0.5f, 0) };
			n.Textures = new[] { Tex("Blank"), Tex("Scare"), Tex("Blood") };
		});
	}

	static MusicChanger Music(AudioSource source, bool inGame, params string[] tracks)
	{
		return source.gameObject.Add<MusicChanger>(m =>
		{
			m.Source = source;
			m.inGame = inGame;
			// A null track name leaves a null clip in its slot, so all three arrays keep one entry
			// per name. Each track gets a timeout range of 20 to 40 and a volume of 0.8.
			m.Tracks = tracks.Select(t => t == null ? null : new AudioClip(t, 60)).ToArray();
			m.TracksTimeouts = tracks.Select(t => new Vector2(20, 40)).ToArray();
			m.TracksVolumes = tracks.Select(t => 0.8f).ToArray();
		});
	}

	static void StartMenu()
	{
		Make("InitializeSaved", 0, 0, 0).Add<InitializeSaved>();
		var cam = MainCamera(-8);
		var startButtons = Make("StartButtons", 0, 0, 0).transform;
		Button("Start", 0, 1.5f, startButtons);
		Button("Options", 0, 0.5f, startButtons);
		Button("Tutorial", 0, -0.5f, startButtons);
		Button("Quit", 0, -1.5f, startButtons);
		var options = Make("OptionsButtons", 30, 0, 0).transform;
		Button("Back", 0, -1, options);
		Button("QualityUp", 2.5f, 2, options);
		Button("QualityDown", -2.5f, 2, options);
		// Toggle i gets a button at x -2 + 2i (-2, 0 and 2) and a "<name> Cross" child 0.1 in
		// front of it. The array keeps the name order, so crosses 0, 1 and 2 become AO_Cross,
		// MB_Cross and EFF_Cross.
		var crosses = new[] { "AO", "MotionBlur", "Effects" }.Select((n, i) => Make(n + " Cross", 0, 0, -0.1f, Button(n, -2 + 2 * i, 0.8f, options).transform)).ToArray();
		// The slider's radius is 1.5, wider than the other buttons.
		var slider = Button("BrightnessSlider", 0, -3.2f, options, 1.5f).transform;
		var quality = Make("QualityText", 0, 2, 0, options).Add<TextMesh>();
		cam.gameObject.Add<StartMenu>(m =>
		{
			m.AngleMin = new Vector3(0, -5, 0);
			m.AngleMax = new Vector3(0, 5, 0);
			m.RotationSpeed = 0.2f;
			m.StartButtons = startButtons;
			m.OptionsButtons = options;
			m.Positions = new[] { new Vector3(0, 0, 0), new Vector3(-30, 0, 0), new Vector3(0, 0, 0), new Vector3(30, 0, 0) };
			m.QualityText = quality;
			m.AmbientDefault = new Color(0.2f, 0.2f, 0.2f);
			m.AmbientBoost = new Color(0.3f, 0.3f, 0.3f);
			m.AO_Cross = crosses[0];
			m.MB_Cross = crosses[1];
			m.EFF_Cross = crosses[2];
			m.GooglePlay = Tex("Store");
			m.Slider = slider;
			m.SliderMinMaxX = new Vector2(-1, 1);
			m.TutorialButtons = new[] { Tex("Close"), Tex("Next") };
			m.Pages = new[] { Tex("Page 1"), Tex("Page 2"), Tex("Page 3") };
		});
		Ngui();
		Music(Source("Menu Music", null), false, "Menu Theme", null, "Organ");
		// The title is set during the build, when TextMesh prints nothing, so no "text" line
		// appears at load.
		Make("Title", 0, 3, 0).Add<TextMesh>(t => t.text = "The Plague").gameObject.Add<ColorShifter>(c => { c.ColorA = new Color(1, 1, 1); c.ColorB = new Color(0.6f, 0, 0); });
		Make("Logo", 0, 4, 0).Add<Wiggler>();
		Make("ToggleFullScreen", 0, 0, 0).Add<ToggleFullScreen>();
		var admob = Make("Admob", 0, 0, 0);
		var java = admob.Add<JavaAdmobListener>();
		// The Java listener was added just above, so JavaListener already refers to a live
		// component when this setter runs.
		admob.Add<AdmobAdListener>(l => l.JavaListener = java);
	}

	static void Loading()
	{
		Make("Loading", 0, 0, 0).Add<MainSceneLoading>(l =>
		{
			// Tips and TipOffsets are parallel arrays with three entries each.
			l.Tips = new[] { "Tip: hold the button to collect a pumpkin", "Tip: a pumpkin relights your candle", "Tip: do not look at him for long" };
			l.TipOffsets = new[] { -200f, -180f, -160f };
			l.Style = new GUIStyle();
			l.StyleColors = new[] { new Color(1, 1, 1), new Color(0.7f, 0.7f, 0.7f) };
		});
	}

	static void MainScene()
	{
		var sounds = Make("Sounds", 0, 0, 0).Add<Sounds>(s => s.SoundClips = new SoundsClass());
		foreach (var f in typeof(SoundsClass).GetFields())
			f.SetValue(sounds.SoundClips, Source(f.Name, sounds.transform, f.Name == "Music" ? 60 : 2));
		var music = Music(sounds.SoundClips.Music, true, "Night Theme", null, "Dread");
		// Disabled, so Engine.Frame neither starts nor updates this music changer until something
		// enables it.
		music.enabled = false;
		Ngui();
		var black = Tex("Black");
		var game = Make("Game", 0, 0, 0).Add<Game>(g =>
		{
			g.isPC = true;
			g.LoseMusic = new AudioClip("Lose Music", 30);
			g.PauseResume = new[] { Tex("Pause"), Tex("Resume") };
			g.Black = black;
		});

		// The church, its doors and its triggers.
		var church = Make("Church", -19, 0, 0);
		var outside = Make("Outside", 0, 0, 0);
		// Terrain.activeTerrain returns the Terrain on this active object.
		Make("Terrain", 0, 0, 0).Add<Terrain>().gameObject.Add<TerrainQuality>();
		var door1 = Make("Door1", -20, 0, 5).transform;
		var door2 = Make("Door2", -18, 0, 5).transform;
		var safety = Trigger("Safety", -19, 0, -5);
		Trigger("ChurchEntered", -19, 0, 2);
		Trigger("ChurchExited", -19, 0, 10);
		Trigger("CandleTrigger", -23, 0, -10);
		var shelfCandle = Make("Candle", -23, 1, -10);
		Make("Level Center", -19, 0, -7);

		// The player, its camera and eyelids.
		var player = Make("Timmy", -19, 0, -10, null, "Player");
		player.Add<CharacterController>();
		// Both start disabled, so neither gets Start or Update until it is enabled.
		var anim = player.Add<Animator>(a => a.enabled = false);
		player.Add<Run>(r => r.enabled = false);
		player.Add<CharacterMotor>();
		var mobile = player.Add<FirstPersonControl>();
		var lookX = player.Add<MouseLook>(l => l.sensitivityX = 2);
		// The camera hangs under the player, so moving or turning the player carries it along.
		var cam = MainCamera(0, player.transform);
		cam.gameObject.Add<Vignetting>();
		var lookY = cam.gameObject.Add<MouseLook>(l => l.sensitivityY = 2);
		player.Add<Sensivity>(s => s.M = new[] { lookX, lookY });
		player.Add<PlayerFootsteps>(p =>
		{
			p.FootstepsScary = Source("Scary Steps", player.transform);
			p.FootstepsWood = Source("Wood Step", player.transform, 0.3f);
			p.FootstepsGrass = Source("Grass Step", player.transform, 0.3f);
			p.GrowlScary = Source("Scary Growl", player.transform);
		});
		var eyelids = new[] { Make("Eyelid Top", 0, 0.5f, 0.3f, cam.transform).transform, Make("Eyelid Bottom", 0, -0.5f, 0.3f, cam.transform).transform };
		// Camera.main ignores this camera: it is disabled and lacks the MainCamera tag.
		var doctorCam = Make("Doctor Camera", 0, 0, 0, cam.transform).Add<Camera>(c => { c.enabled = false; c.fieldOfView = 170; });
		var candleLight = Make("Candle Light", 0.4f, -0.3f, 1.5f, cam.transform);
		candleLight.Add<Light>();
		var candle = candleLight.Add<CandleLight>(c => c.Mask = 1 << Walls);
		// The candle light is inactive at load, so Engine.Awaken skips its Light and CandleLight,
		// and neither has woken when the scene starts.
		candleLight.SetActive(false);
		// Turned once the camera is under it, so the camera looks where Timmy faces.
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		var storm = Make("Dust Storm", -18.83f, 0.193f, -2.67f);
		storm.Add<FollowXZ>(f => { f.Player = player.transform; f.enabled = false; });
		storm.SetActive(false);

		// The doctor.
		var doctorGo = Make("Doctor", -19, 0, 0, null, "Doctor");
		var head = Make("Doctor Head", 0, 1.6f, 0, doctorGo.transform).transform;
		var body = Make("Doctor Body", 0, 1, 0, doctorGo.transform);
		// Renderer.bounds takes the object's position and local scale, so this body counts as a
		// 0.6 by 2 by 0.6 box centred one unit up.
		body.transform.localScale = new Vector3(0.6f, 2, 0.6f);
		var doctor = doctorGo.Add<Doctor>(d =>
		{
			d.DoctorAnim = doctorGo.Add<Animator>();
			d.DoctorRend = body.Add<MeshRenderer>();
			d.DoctorHead = head;
			d.Safety = safety;
			d.TimmyTR = player.transform;
			d.character = player.GetComponent<CharacterController>();
			d.characterMotor = player.GetComponent<CharacterMotor>();
			d.characterMobile = mobile;
			d.SpawnCamera = cam;
			d.MainCamera = cam;
			d.DoctorCamera = doctorCam;
			d.DoctorCameraTR = cam.transform;
			d.MusicManager = music;
			d.Mask = 1 << Walls;
			d.Candle = candle;
			d.Splashes = new[] { Tex("Red Splash") };
		});
		// Candle, doctor and Timmy refer to each other. These back references can only be filled
		// once all three components exist.
		candle.DoctorScript = doctor;

		var timmy = player.Add<Timmy>(t =>
		{
			t.Door1 = door1;
			t.Door2 = door2;
			t.OpenedAngle = 90;
			t.ClosedAngle = 0;
			t.DustStorm = storm.transform;
			t.JoySticks = Make("JoySticks", 0, 0, 0);
			t.Cam = cam;
			t.LookScripts = new MonoBehaviour[] { lookX, lookY };
			t.LookScriptsPC = new[] { lookX, lookY };
			t.LS = lookY;
			t.DoctorTR = doctorGo.transform;
			t.DoctorScript = doctor;
			t.Eyelids = eyelids;
			t.EyelidsPos = new[] { 0.5f, 0.05f, -0.5f, -0.05f };
			t.CandleScript = candle;
			t.Candle = shelfCandle;
			t.terrain = outside;
			t.Church = new[] { church };
			t.CollectBars = new[] { Tex("Bar Frame"), Tex("Bar Fill"), Tex("Bar Glass") };
			t.Black = black;
		});
		doctor.TimmyScript = timmy;
		game.TimmyScript = timmy;

		// The graveyard: Spawner and its prefabs, out of the scene until cloned.
		var cell = Make("Cell", 0, 0, 0);
		cell.Add<Randomizer>(r =>
		{
			r.Pumpkins = Make("1", 3, 0, 3, cell.transform, "Pumpkins");
			r.Pumpkins.Add<SphereCollider>();
			r.Pumpkins.Add<TotalPumpkins>();
			r.Tree = Make("Tree", -4, 0, 4, cell.transform);
			r.Graves = Make("Graves", 0, 0, -4, cell.transform);
			r.Sign = Make("Sign", -3, 0, -3, cell.transform);
			r.Sign.Add<LookAt>();
		});
		var note = Make("Clue Note", 4, 0.5f, -2, cell.transform, "ClueNote");
		note.Add<MeshRenderer>(m => m.enabled = false);
		note.Add<ClueNote>(c => c.Materials = new[] { "Near", "Close", "Far", "Farthest" }.Select(n => new Material { name = n }).ToArray());
		var bigCell = Make("Big Cell", 0, 0, 0);
		bigCell.Add<Randomizer>(r =>
		{
			// The big cell holds only a pumpkin, named "3".
			r.Pumpkins = Make("3", 2, 0, 2, bigCell.transform, "Pumpkins");
			r.Pumpkins.Add<SphereCollider>();
			r.Pumpkins.Add<TotalPumpkins>();
		});
		var tree = Make("Tree", 0, 0, 0);
		var grave = Make("Timmy's Grave", 0, 0, 0);
		Make("Key Box", 0, 0.3f, 0, grave.transform).Add<KeyScript>();
		var fence = Make("Fence", 0, 0, 0);
		var gate = Make("Gate", 0, 0, 0, null, "Gate");
		gate.Add<GateScript>(g =>
		{
			g.Gate1 = Make("Gate Wing 1", -2, 0, 0, gate.transform).transform;
			g.Gate2 = Make("Gate Wing 2", 2, 0, 0, gate.transform).transform;
		});
		Make("Note", 0, 1.5f, -1, gate.transform, "Note").Add<SpriteRenderer>(s => s.enabled = false);
		// The Win trigger sits 6 units along z inside the gate prefab, so it exists only in clones
		// of the gate.
		Trigger("Win", 0, 0, 6, 1, gate.transform);
		// Engine.Asset takes all six hierarchies out of the scene lists. They are then never
		// found, awoken, updated or hit by rays and triggers, and they are reached only through
		// the Spawner fields set below.
		foreach (var prefab in new[] { cell, bigCell, tree, grave, fence, gate }) Engine.Asset(prefab);
		var spawner = Make("Spawner", 0, 0, 0).Add<Spawner>(s =>
		{
			s.StartPosition = new Vector3(-40, 0, -20);
			s.FenceStartPosition = new Vector3(-40, 0, -20);
			s.Prefabs = new[] { cell.transform, bigCell.transform };
			s.Trees = new[] { tree.transform };
			s.TimmysGrave = grave.transform;
			s.FencePrefab = fence.transform;
			s.GatePrefab = gate.transform;
			// The nested loops add six excluded cells: (0,0), (0,1), (1,0), (1,1), (2,0) and
			// (2,1).
			for (int j = 0; j < 3; j++)
				for (int i = 0; i < 2; i++)
					s.ExcludedCells.Add(new Vector2(j, i));
		});
		// Disabled, so Engine.Frame does not start the spawner until Install.GenerateWorldBullshit
		// enables it.
		spawner.enabled = false;

		// The sky, the moon and the scene's small effects.
		Make("Atmoshpere", 0, 0, 0).Add<Atmoshpere>(a =>
		{
			a.TimmyScript = timmy;
			a.CL = candle;
			a.AmbientBoost = new Color(0.2f, 0.2f, 0.2f, 0);
			a.CandleAB = new Color(0.05f, 0.03f, 0, 0);
			a.SkyNight = new Color(0.02f, 0.02f, 0.05f);
			a.SkyDay = new Color(0.5f, 0.6f, 0.8f);
			a.AmbientNight = new Color(0.05f, 0.05f, 0.08f);
			a.AmbientDay = new Color(0.5f, 0.5f, 0.5f);
		});
		Make("Moon", 30, 40, 30).Add<Moon>(m => m.Player = player.transform);
		Make("Bilboard", -15, 1, -8).Add<Bilboard>(b => b.Player = player.transform);
		Make("ScaleInterpolationY", -16, 1, -8).Add<ScaleInterpolationY>(s => s.Player = player.transform);
		var swing = Make("Swing", -10, 2, -5);
		swing.Add<Swing>(s =>
		{
			s.Anchor1 = Make("Anchor1", -1, 3, 0, swing.transform).transform;
			s.Anchor2 = Make("Anchor2", 1, 3, 0, swing.transform).transform;
			s.Anchor3 = Make("Anchor3", -1, 0, 0, swing.transform).transform;
			s.Anchor4 = Make("Anchor4", 1, 0, 0, swing.transform).transform;
			s.rope1 = Make("Rope1", 0, 0, 0, swing.transform).Add<LineRenderer>();
			s.rope2 = Make("Rope2", 0, 0, 0, swing.transform).Add<LineRenderer>();
		});
		var altar = Make("Altar Candle", -19, 1, -12);
		altar.Add<Light>();
		altar.Add<CandleLightFlicker>();
		Make("Stained Glass", -19, 4, -14).Add<ClipOrder>(c => { c.Mat = new Material { name = "Glass" }; c.renderQueue = 3100; });
		Make("FastMaterials", 0, 0, 0).Add<FastMaterials>();
		Make("Fog Cards", -19, 0, 0).Add<QualityTurnOff>();
		Make("Breath", 0, 0, 0).Add<Sounds_Follow>();
		var bell = Make("Bell", -19, 10, 0);
		bell.Add<AudioSource>(a => a.clip = new AudioClip("Church Bell", 3));
		bell.Add<PlaySoundAndDestroy>(p => { p.Delay = 1; p.Duration = 3; });
	}

	static void Lost()
	{
		var cam = MainCamera(-8);
		// Both texts are assigned after Add returns, but still during the build, so they are set
		// before LostMenu's Awake.
		var menu = cam.gameObject.Add<LostMenu>();
		menu.PumpkinsText = Make("PumpkinsText", 0, 2, 0).Add<TextMesh>();
		menu.BestText = Make("BestText", 0, 1, 0).Add<TextMesh>();
		Button("Try Again", 0, -0.5f, null);
		Button("Back", 0, -1.5f, null);
		Make("Ad", 0, 0, 0).Add<ShowInterstitial>();
	}

	static void Win()
	{
		var cam = MainCamera(-8);
		cam.gameObject.Add<WinMenu>(w =>
		{
			// The win music loops, and playOnAwake is set during the build. AudioSource's Awake
			// therefore plays it as the scene wakes, and looping keeps isPlaying true.
			w.Source = Source("Win Music", cam.transform, 60, true);
			w.Source.playOnAwake = true;
			w.LoneHarvest = new AudioClip("LoneHarvest", 120);
			w.SkyNight = new Color(0.02f, 0.02f, 0.05f);
			w.SkyDay = new Color(0.5f, 0.6f, 0.8f);
			w.AmbientNight = new Color(0.05f, 0.05f, 0.08f);
			w.AmbientDay = new Color(0.5f, 0.5f, 0.5f);
		});
		Button("RateUs", 0, 0.5f, null);
		Button("More", 0, -0.5f, null);
		Button("Back", 0, -1.5f, null);
	}
}
