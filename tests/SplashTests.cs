/*
 * Loads the brief splash scene and checks that it stays for ten frames, then hands over to the
 * logo scene between 0.5 and 1 real seconds after start.
 */
using UnityEngine;
using Xunit;

public class SplashTests : GameTestBase
{
	[Fact]
	public void Splash1BriefLoadsTheLogoSceneAfterItsTime()
	{
		EngineHost.RegisterScene("Splash1Brief", () => new GameObject("Splash").AddComponent<Splash1Brief>());
		EngineHost.RegisterScene("Splash2Logo", () => new GameObject("Logo"));
		EngineHost.LoadScene("Splash1Brief");

		EngineHost.Frames(10);
		Assert.Equal("Splash1Brief", Application.loadedLevelName);

		Assert.True(RunUntil(() => Application.loadedLevelName == "Splash2Logo", 2f));
		Assert.InRange(Time.realtimeSinceStartup, 0.5f, 1f);
	}
}
