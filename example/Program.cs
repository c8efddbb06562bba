// The start: does Unity's part. Builds the scenes that the scripts load and feeds them the
// player's typed commands, one a line, from standard input ('#' begins a comment).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Numbers in commands are parsed with the invariant culture, so "0.5" reads the same on any
	/// machine locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	static void Main()
	{
		PlayerPrefs.Path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? PlayerPrefs.Path;
		// A numeric SEED reseeds UnityEngine.Random so a run can be replayed. If SEED is missing
		// or not a number, the generator keeps its unseeded sequence.
		if (int.TryParse(Environment.GetEnvironmentVariable("SEED"), out var seed)) UnityEngine.Random.seed = seed;
		Scenes.Register();
		Engine.Start("Start Menu");
		// One frame runs first so the start menu's Start methods have run before the first command
		// arrives.
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			// Text after the first '#' is dropped, so "wait 2 # pause" becomes "wait 2".
			line = line.Split('#')[0].Trim();
			if (line.Length == 0) continue;
			// The first word is the command and the trimmed rest is its argument string. Any
			// exception, including one for an unknown command or object, prints "error:" with the
			// line, and reading goes on.
			try { Run(line.Split(' ')[0], line.Substring(line.Split(' ')[0].Length).Trim()); }
			catch (Exception) { Engine.Print("error: " + line); }
		}
	}

	static void Run(string command, string args)
	{
		var words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case "wait": Engine.Wait(float.Parse(args, Inv)); break;
			case "click": Point(Named(args)); Press(0); break;
			case "button":
				// A frame is played first so GUI.Buttons holds this frame's buttons. GUI y runs
				// down the screen, so the centre is flipped: y 100 on a 720-high screen becomes
				// 620.
				Engine.Frame();
				if (!GUI.Buttons.TryGetValue(args, out var r)) throw new ArgumentException(args);
				Input.mousePosition = new Vector3(r.center.x, Screen.height - r.center.y, 0);
				Press(0);
				break;
			case "drag":
				Point(Named(words[0]));
				Input.Set("mouse 0", true);
				Engine.Frame();
				Input.mousePosition += new Vector3(float.Parse(words[1], Inv), 0, 0);
				Engine.Frame();
				Input.Set("mouse 0", false);
				Engine.Frame();
				break;
			case "hold": Input.Set("mouse 0", true); Press(float.Parse(args, Inv)); break;
			case "key":
				float seconds = 0;
				// A trailing number is the hold time. "key left shift 2" holds "left shift" for 2
				// s, while "key space" holds space for a single frame.
				var key = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, Inv, out seconds) ? string.Join(" ", words[..^1]) : args;
				Press(seconds, key);
				break;
			case "walk": Player().position = Named(args).position; Engine.Frame(); break;
			case "face":
				var player = Player();
				var to = Named(args).position - player.position;
				player.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
				var cam = Camera.main.transform;
				cam.rotation = Quaternion.LookRotation(Named(args).position - cam.position);
				Engine.Frame();
				break;
			case "show":
				var g = Named(args).gameObject;
				var text = g.GetComponent<TextMesh>();
				var rend = g.renderer;
				var light = g.GetComponent<Light>();
				var vignette = g.GetComponent<Vignetting>();
				var sound = g.GetComponent<AudioSource>();
				Engine.Print($"{args}: active {g.activeInHierarchy}, position {g.transform.position}, rotation {g.transform.eulerAngles}"
					+ (text ? $", text \"{text.text}\"" : "") + (rend ? $", renderer {rend.enabled}" : "") + (light ? $", light {light.enabled}" : "")
					+ (vignette ? $", vignette {vignette.intensity:0.00}" : "") + (sound ? $", volume {sound.volume:0.00}" : ""));
				break;
			case "prefs":
				if (File.Exists(PlayerPrefs.Path)) foreach (var l in File.ReadAllLines(PlayerPrefs.Path)) Engine.Print("pref " + l);
				break;
			default: throw new ArgumentException(command);
		}
	}

	static Transform Named(string name) => (Engine.Find(name) ?? throw new ArgumentException(name)).transform;

	static Transform Player() => (GameObject.FindWithTag("Player") ?? throw new ArgumentException("no player")).transform;

	static void Point(Transform t) => Input.mousePosition = Camera.main.WorldToScreenPoint(t.position);

	// Presses the key or left button for a frame (or the seconds given), then lets go.
	static void Press(float seconds, string key = "mouse 0")
	{
		Input.Set(key, true);
		Engine.Frame();
		// Wait(0) plays no frames, so a zero-second press lasts exactly one frame. The frame after
		// the release is the one where GetMouseButtonUp is true.
		Engine.Wait(seconds);
		Input.Set(key, false);
		Engine.Frame();
	}
}
