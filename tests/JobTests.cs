using UnityEngine;
using Xunit;

/// <summary>One test a job of the design, through the example's scenes as the program runs them.</summary>
public class JobTests
{
	static int Pref(string key) { return PlayerPrefs.GetInt(key); }

	[Fact]
	public void Job01_LaunchSpinsTheWheelThenLoadsTheGameAndStoresTheDefaults()
	{
		PlayerPrefs.DeleteAll();
		Program.Launch(RuntimePlatform.Android);
		GameObject wheel = GameObject.Find("loading_wheel");
		Program.Run(0.5f);
		Assert.NotEqual(0f, wheel.transform.rotation.eulerAngles.z);
		Assert.Equal(0, Application.loadedLevel);

		Program.Run(0.6f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(new[] { 1, 30, 3, 3, 1, 1 }, new[] { Pref("HasBeenInstalledBefore"), Pref("SpaceRox"),
			Pref("FireExtinguishers"), Pref("FireExtinguisherCharges"), Pref("Music"), Pref("Sound") });
	}
}
