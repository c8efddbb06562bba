using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start command, a fresh launch each call, with the typed commands.</summary>
static class Play
{
	public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	public static string Run(string commands, string prefs = null, int seed = 1)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		start.Environment["PLAYERPREFS"] = prefs ?? NewPrefs();
		start.Environment["SEED"] = seed.ToString();
		using var process = Process.Start(start);
		process.StandardInput.Write(commands.Replace(";", "\n"));
		process.StandardInput.Close();
		var output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output;
	}

	/// <summary>The first-launch commands that start a game from the menu with the tutorial seen.</summary>
	public const string ToGame = "click Start;wait 1;button Next;button Next;button Close;wait 0.2;";

	/// <summary>An in-process engine with its own prefs, started on a scene of the example (or an
	/// empty one), for what needs a place no named object marks or a value nothing prints.</summary>
	public static StringWriter InProcess(string scene = "Empty", int seed = 1)
	{
		PlayerPrefs.Path = NewPrefs();
		var output = new StringWriter();
		Engine.Out = output;
		Scenes.Register();
		Engine.Scenes["Empty"] = () => { };
		UnityEngine.Random.seed = seed;
		Engine.Start(scene);
		return output;
	}

	/// <summary>The main scene half a second in, as Try Again starts it (the opening skipped) unless
	/// the intro is asked for.</summary>
	public static StringWriter InMainScene(int seed = 1, bool pc = true, bool intro = false, float brightness = 0)
	{
		var output = InProcess(seed: seed);
		PlayerPrefs.SetInt("PlayIntro", intro ? 1 : 0);
		PlayerPrefs.SetFloat("Brightness", brightness);
		Engine.Start("MainScene");
		GameObject.Find("Game").GetComponent<Game>().isPC = pc;
		Engine.Wait(0.5f);
		return output;
	}
}
