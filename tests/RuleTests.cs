using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
	[Fact]
	public void TheFifthDodgedMeteorUnlocksFastReflexesOnce()
	{
		Play.Launch(RuntimePlatform.Android, Play.Save());
		for (int dodged = 1; dodged <= 6; dodged++)
		{
			Object.Instantiate(Scenes.Spawner.meteors[0], new Vector3(-12, 0, 0), Quaternion.identity);
			Program.Run(0.05f);
			Assert.Equal(dodged, PlayerPrefs.GetInt("MeteorsDodged"));
			Assert.Equal(dodged >= 5 ? 1 : 0, PlayerPrefs.GetInt("AchievedFastReflexes"));
		}
		Assert.Single(Host.Log, "gplayAchievementsUnlock(ACHIEVEMENT_ID_DODGED5METEORITE)");
	}

	[Fact]
	public void PressingHellHidesTheUnlockMessageOfGame14()
	{
		Play.Launch(RuntimePlatform.Android, Play.Save(("HasBeenInstalledBefore", 14)));
		Assert.True(Play.Shown("hell_unlock_message"));
		Assert.Contains("gplayAchievementsUnlock(ACHIEVEMENT_ID_UNLOCKEDHELLMODE)", Host.Log);

		Program.Do("click button_hell");
		Assert.False(Play.Shown("hell_unlock_message"));
		Assert.Equal(DebrisSpawnerType.HellMode, Scenes.Spawner.type);
	}
}
