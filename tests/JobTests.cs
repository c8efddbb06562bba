using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of ../shared/JOBS.md, through the example's scenes and commands.</summary>
public class JobTests
{
	[Fact]
	public void J1_FirstLaunchSeedsTheDefaultsOnce()
	{
		var prefs = Play.NewPrefs();
		var first = Play.Run("prefs", prefs);
		foreach (var seeded in new[] { "Brightness=float:0", "Quality=int:2", "PlayIntro=int:1", "Pumpkins=int:0", "TutorialSeen=int:0",
			"SensX=float:2", "SensY=float:2", "PlayedBefore=int:1", "GameCompleted=int:0", "AO=int:1", "MotionBlur=int:0",
			"Effects=int:1", "ChangedAO=int:0", "ChangedMotionBlur=int:0", "ChangedEffects=int:0", "v1.4=int:1" })
			Assert.Contains("pref " + seeded + "\n", first);

		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("Pumpkins=int:0", "Pumpkins=int:7").Replace("GameCompleted=int:0", "GameCompleted=int:3"));
		var second = Play.Run("prefs", prefs);
		Assert.Contains("pref Pumpkins=int:7\n", second);
		Assert.Contains("pref GameCompleted=int:3\n", second);

		Play.InProcess("Start Menu");
		Engine.Frame();
		Assert.True(PlayerPrefs.HasKey("PlayedBefore"));
		new GameObject("Wipe").AddComponent<DeletePlayerPrefs>();
		Engine.Frame();
		Assert.False(PlayerPrefs.HasKey("PlayedBefore") || PlayerPrefs.HasKey("v1.4") || PlayerPrefs.HasKey("Quality"));
	}
}
