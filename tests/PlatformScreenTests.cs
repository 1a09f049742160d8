using System.Collections.Generic;
using AlnoRo.Platform;
using UnityEngine;
using Xunit;

/// <summary>Platform and screen: the InPlatform components on the device's platform (Android),
/// the screen orientation, the quality level and the scale updater.</summary>
public class PlatformScreenTests : GameTestBase
{
	/// <summary>Listed for Android, each component acts at load: the banner is deactivated, the key
	/// hint hidden, the arrow turned to 90 degrees in the world (its parent at 30), the PC-only object
	/// destroyed and the mobile-only one kept. Listed for iPhone only, none acts (the mobile-only
	/// object goes).</summary>
	[Theory]
	[InlineData(RuntimePlatform.Android, true)]
	[InlineData(RuntimePlatform.IPhonePlayer, false)]
	public void ThePlatformComponentsActOnlyOnTheirPlatforms(RuntimePlatform listed, bool acts)
	{
		GameObject banner = null, pcOnly = null, mobileOnly = null;
		Renderer hint = null;
		Transform arrow = null;
		EngineHost.Build(() =>
		{
			banner = new GameObject("Banner");
			banner.AddComponent<DeactiveInPlatform>().OnlyIn.Add(listed);
			hint = new GameObject("KeyHint").AddComponent<SpriteRenderer>();
			hint.gameObject.AddComponent<HideInPlatform>().OnlyIn.Add(listed);
			GameObject panel = new GameObject("Panel");
			panel.transform.eulerAngles = new Vector3(0f, 0f, 30f);
			RotateInPlatform rotate = new GameObject("Arrow").AddComponent<RotateInPlatform>();
			rotate.transform.parent = panel.transform;
			rotate.OnlyIn.Add(listed);
			rotate.eulerAngles = new Vector3(0f, 0f, 90f);
			arrow = rotate.transform;
			pcOnly = new GameObject("PcOnly");
			pcOnly.AddComponent<DestroyInPlatform>().destoyIn.Add(listed);
			mobileOnly = new GameObject("MobileOnly");
			mobileOnly.AddComponent<EnableInPlatform>().onlyIn.Add(listed);
		});
		EngineHost.Frame();

		Assert.Equal(!acts, banner.activeSelf);
		Assert.Equal(!acts, hint.enabled);
		Assert.Equal(acts ? 90f : 0f, arrow.eulerAngles.z, 3);
		Assert.Equal(acts, pcOnly == null);
		Assert.Equal(!acts, mobileOnly == null);
	}

	/// <summary>The splash turns auto-rotation on, landscape only; the two-player level turns it off,
	/// back to the orientation the screen had at the first call.</summary>
	[Fact]
	public void TheSplashLetsTheScreenRotateInLandscapeAndTheTwoPlayerLevelStopsIt()
	{
		RunTypeInitializer(typeof(AlnoRo.Screen.Orientation));
		EngineHost.Build(() => new GameObject("Splash").AddComponent<Splash1Brief>());
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);

		AlnoRo.Screen.Orientation.SetScreenAutoRotate(false);
		Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
	}

	/// <summary>A scene's QualityChange sets the level it names at load and puts the previous one back
	/// when destroyed; one naming no level changes nothing, and restores nothing.</summary>
	[Fact]
	public void QualityChangeSetsItsLevelAndRestoresThePreviousOneWhenDestroyed()
	{
		EVRERA.Quality.QualityChange good = null, unknown = null;
		EngineHost.Build(() =>
		{
			good = new GameObject("Quality").AddComponent<EVRERA.Quality.QualityChange>();
			good.qualityDesired = "Good";
			unknown = new GameObject("Other").AddComponent<EVRERA.Quality.QualityChange>();
			unknown.qualityDesired = "Ultra";
		});
		Assert.Equal(3, QualitySettings.GetQualityLevel());

		Object.Destroy(unknown.gameObject);
		EngineHost.Frame();
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Object.Destroy(good.gameObject);
		EngineHost.Frame();
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	/// <summary>The scale updater holds its scale for 3 s after enabling, then shrinks it to nothing
	/// over 1 s and stops; asked to count a longer visible time, it starts shrinking sooner.</summary>
	[Fact]
	public void TheScaleUpdaterWaitsThenShrinksAndCanBeHurried()
	{
		ScaleUpdater scale = null;
		EngineHost.Build(() => scale = new GameObject("Objectives").AddComponent<ScaleUpdater>());
		EngineHost.Frames(170);
		Assert.Equal(Vector3.one, scale.transform.localScale);
		EngineHost.Frames(40);
		Assert.Equal(0.5f, scale.transform.localScale.x, 2);
		EngineHost.Frames(31);
		Assert.Equal(Vector3.zero, scale.transform.localScale);
		Assert.False(scale.enabled);

		scale.transform.localScale = Vector3.one;
		scale.enabled = true;
		EngineHost.Frames(60);
		scale.SetMinTimeVisible(2.5f);
		EngineHost.Frames(40);
		Assert.Equal(1f - 0.5f / 3f, scale.transform.localScale.x, 2);
	}
}
