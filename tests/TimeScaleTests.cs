/*
 * Tests the components that change Time.timeScale. The trigger area slows time while a fast enough
 * car is inside it and ramps back up when the car leaves. SlowTimeAction ramps time down, holds
 * it, ramps it up, and restores normal values when destroyed. StopTime, TimeRuns and SetTimeScale
 * set the scale directly. The checks rely on 30 frames being half a second of real time and on
 * fixedDeltaTime following timeScale.
 */
using UnityEngine;
using Xunit;

/// <summary>Slow motion and time scale.</summary>
public class TimeScaleTests : GameTestBase
{
	[Fact]
	public void AFastCarInTheAreaSlowsTimeOverRealSecondsAndLeavingRestoresIt()
	{
		TimeScaleWhenArea area = null;
		Rigidbody2D car = null;
		EngineHost.Build(() =>
		{
			area = new GameObject("SlowArea").AddComponent<TimeScaleWhenArea>();
			area.gameObject.AddComponent<Collider2D>().isTrigger = true;
			car = new GameObject("Car").AddComponent<Rigidbody2D>();
			car.gameObject.AddComponent<Collider2D>();
			area.who = car.gameObject;
			area.whoMinVelocity = 1f;
			area.targetTimeScale = 0.2f;
		});
		Collider2D areaCollider = area.GetComponent<Collider2D>(), carCollider = car.GetComponent<Collider2D>();
		EngineHost.Frame();

		// 0.5 is below whoMinVelocity of 1, so entering the area leaves time at its normal speed.
		car.velocity = new Vector2(0.5f, 0f);
		EngineHost.TriggerEnter(areaCollider, carCollider);
		EngineHost.Frames(30);
		Assert.Equal(1f, Time.timeScale);

		car.velocity = new Vector2(5f, 0f);
		EngineHost.TriggerEnter(areaCollider, carCollider);
		EngineHost.Frames(30);
		Assert.Equal(0.6f, Time.timeScale, 3);   // 1 - (1 - 0.2) * 0.5 s
		// fixedDeltaTime scales with timeScale from a base of 1/30 s, so it is 0.6 × 1/30.
		Assert.Equal(0.6f / 30f, Time.fixedDeltaTime, 5);
		EngineHost.Frames(31);
		// After 61 frames, just over a second, the ramp has reached the 0.2 target and stays
		// there.
		Assert.Equal(0.2f, Time.timeScale, 5);

		EngineHost.TriggerExit(areaCollider, carCollider);
		EngineHost.Frames(30);
		Assert.Equal(0.6f, Time.timeScale, 3);
		EngineHost.Frames(31);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f / 30f, Time.fixedDeltaTime, 5);

		// Leaving halfway down ramps back up from the scale reached, with no drop to the target.
		EngineHost.TriggerEnter(areaCollider, carCollider);
		EngineHost.Frames(30);
		// The car leaves halfway down, at a scale of about 0.6.
		EngineHost.TriggerExit(areaCollider, carCollider);
		EngineHost.Frame();
		// One frame later the scale has risen slightly from 0.6 instead of falling first to 0.2.
		Assert.InRange(Time.timeScale, 0.6f, 0.62f);
	}

	[Fact]
	public void SlowTimeActionRampsDownHoldsRampsUpAndRestoresWhenDestroyed()
	{
		SlowTimeAction slow = null, other = null;
		EngineHost.Build(() =>
		{
			slow = new GameObject("Explosion").AddComponent<SlowTimeAction>();
			slow.targetTimeScale = 0.5f;
			slow.fixedDeltaTime_Normal = 0.02f;
		});
		EngineHost.Frame();
		Assert.False(slow.enabled);   // nothing to do until Execute

		slow.Execute();
		EngineHost.Frames(30);
		// The ramp loses 0.25 per 30 frames, so after half a second 1 − 0.25 gives 0.75.
		Assert.Equal(0.75f, Time.timeScale, 3);
		slow.Execute();               // not at normal speed: ignored
		EngineHost.Frame();
		// One more frame lowers the scale by 0.25 / 30 ≈ 0.0083: 0.75 − 0.0083 ≈ 0.7417, so the
		// ramp continued unchanged.
		Assert.Equal(0.7417f, Time.timeScale, 3);
		EngineHost.Frames(30);
		Assert.Equal(0.5f, Time.timeScale);
		// 0.02 × 0.5 gives 0.01.
		Assert.Equal(0.01f, Time.fixedDeltaTime, 5);
		EngineHost.Frames(60);        // held for betweenTime
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(RunUntil(() => !slow.enabled, 1.2f));
		Assert.Equal(1f, Time.timeScale);

		slow.Execute();
		EngineHost.Frames(30);
		// The object is destroyed while the ramp is still going down.
		Object.Destroy(slow.gameObject);
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);

		EngineHost.Build(() =>
		{
			other = new GameObject("A").AddComponent<SlowTimeAction>();
			other.skipSomeTimes = true;
			slow = new GameObject("B").AddComponent<SlowTimeAction>();
			slow.skipSomeTimes = true;
		});
		Assert.True(other.gameObject.activeSelf);
		// Of the two actions with skipSomeTimes set, only the first stays active.
		Assert.False(slow.gameObject.activeSelf);
	}

	[Fact]
	public void StopTimeFreezesTimeRunsRestoresAndSetTimeScaleAppliesOnce()
	{
		SetTimeScale set = null;
		EngineHost.Build(() => new GameObject("Stop").AddComponent<StopTime>());
		EngineHost.Frame();
		Assert.Equal(0f, Time.timeScale);

		EngineHost.Build(() => new GameObject("Runs").AddComponent<TimeRuns>());
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);

		EngineHost.Build(() =>
		{
			set = new GameObject("Set").AddComponent<SetTimeScale>();
			set.newValue = 0.5f;
			set.applyFPS = 10;
		});
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);
		// 50 matches 1 / 0.02, the fixedDeltaTime in effect before apply.
		Assert.Equal(50, set.currentFPS);
		set.apply = true;
		EngineHost.Frame();
		Assert.False(set.apply);
		Assert.Equal(0.5f, Time.timeScale);
		// 0.05 matches 1/10 for applyFPS = 10, scaled by the new time scale of 0.5.
		Assert.Equal(0.05f, Time.fixedDeltaTime);
		EngineHost.Frame();
		// 20 matches 1 / 0.05, the new fixedDeltaTime.
		Assert.Equal(20, set.currentFPS);
	}
}
