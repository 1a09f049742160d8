using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>Effects, audio and backdrop: skidding and rolling effects from the wheels' spin and
/// surface, music players and sensors, the audio listener and mixer, colour, light and animation
/// helpers, the day-period look of the lamps and the background loader.</summary>
public class EffectsAudioTests : GameTestBase
{
	static GameObject Sparks(GameObject wheel)
	{
		GameObject sparks = new GameObject("Sparks");
		sparks.AddComponent<EllipsoidParticleEmitter>();
		sparks.AddComponent<ParticleRenderer>();
		sparks.AddComponent<ParticleAnimator>();
		sparks.AddComponent<ChaserSimple>().chaseObject = wheel;
		return sparks;
	}

	static CircleCollider2D Wheel(string name, float radius, float angularVelocity)
	{
		CircleCollider2D wheel = new GameObject(name).AddComponent<CircleCollider2D>();
		wheel.radius = radius;
		wheel.gameObject.AddComponent<Rigidbody2D>().angularVelocity = angularVelocity;
		return wheel;
	}

	static AudioMixerGroups MixerGroups()
	{
		AudioMixerGroups groups = new GameObject("MixerGroups").AddComponent<AudioMixerGroups>();
		groups.musicDefaultGroup = new AudioMixerGroup();
		groups.effectsDefaultGroup = new AudioMixerGroup();
		return groups;
	}

	/// <summary>A level controller that never starts (its object inactive), holding the level's details.</summary>
	static LevelDetails Level()
	{
		GameObject level = new GameObject("Level");
		level.SetActive(false);
		LevelController controller = level.AddComponent<LevelController>();
		controller.levelDetails = level.AddComponent<LevelDetails>();
		GameFlags.SetLevelController(controller);
		return controller.levelDetails;
	}

	static Color Tint(Renderer renderer)
	{
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		renderer.GetPropertyBlock(block);
		FieldInfo colors = typeof(MaterialPropertyBlock).GetField("colors", BindingFlags.NonPublic | BindingFlags.Instance);
		return ((Dictionary<string, Color>)colors.GetValue(block))["_Color"];
	}

	static void Near(Color expected, Color actual)
	{
		Assert.Equal(expected.r, actual.r, 2);
		Assert.Equal(expected.g, actual.g, 2);
		Assert.Equal(expected.b, actual.b, 2);
	}

	/// <summary>A wheel of radius 1 spinning at 12.75 rad/s while standing on mud slips by 12.75 m/s:
	/// half way from skiddingMin 0.5 to skiddingMax 25. Its sparks take the mud's material, half the
	/// emission and speed, and the screech the mud's clip at half volume and mid pitch, until the wheel
	/// leaves the mud. A rock with no particle material changes nothing.</summary>
	[Fact]
	public void AWheelSpinningOnMudSpraysItsParticlesAndScreechesUntilItLeaves()
	{
		WheelSkidding skid = null;
		CircleCollider2D wheel = null;
		Collider2D mud = null, rock = null;
		MyParticleMaterial mudLook = null;
		EngineHost.Build(() =>
		{
			wheel = Wheel("Wheel", 1f, -12.75f * Mathf.Rad2Deg);
			skid = wheel.gameObject.AddComponent<WheelSkidding>();
			skid.particlesGameObject = Sparks(wheel.gameObject);
			skid.audioEffect = wheel.gameObject.AddComponent<AudioSource>();
			skid.particlesEmissionMin = 10f;
			skid.particlesEmissionMax = 20f;
			skid.audioVolumeMax = 0.8f;
			skid.audioPitchMin = 1f;
			skid.audioPitchMax = 2f;
			mud = new GameObject("Mud").AddComponent<Collider2D>();
			mud.transform.position = new Vector3(0f, -1.5f, 0f);
			mudLook = mud.gameObject.AddComponent<MyParticleMaterial>();
			mudLook.particleMaterial = new Material();
			mudLook.skiddingAudio = new AudioClip();
			rock = new GameObject("Rock").AddComponent<Collider2D>();
		});
		EngineHost.Frame();
		ParticleEmitter emitter = skid.particlesGameObject.GetComponent<ParticleEmitter>();
		AudioSource screech = skid.audioEffect;

		EngineHost.CollisionEnter(wheel, rock, Vector2.zero, new Vector2(0f, -1f));
		EngineHost.CollisionStay(wheel, rock, Vector2.zero, new Vector2(0f, -1f));
		Assert.Equal(50f, emitter.minEmission);
		Assert.False(screech.isPlaying);

		EngineHost.CollisionEnter(wheel, mud, Vector2.zero, new Vector2(0f, -1f));
		EngineHost.CollisionStay(wheel, mud, Vector2.zero, new Vector2(0f, -1f));
		Assert.Same(mudLook.particleMaterial, skid.particlesGameObject.GetComponent<ParticleRenderer>().material);
		Assert.Equal(new Vector3(0f, -1f, 0f), skid.particlesGameObject.GetComponent<ChaserSimple>().chasingPosition);
		Assert.True(emitter.emit);
		Assert.Equal(5f, emitter.minEmission, 3);
		Assert.Equal(10f, emitter.maxEmission, 3);
		Assert.Equal(3f, emitter.worldVelocity.magnitude, 3);
		Assert.True(screech.isPlaying);
		Assert.Same(mudLook.skiddingAudio, screech.clip);
		Assert.Equal(0.4f, screech.volume, 3);
		Assert.Equal(1.5f, screech.pitch, 3);

		EngineHost.CollisionExit(wheel, mud, Vector2.zero, new Vector2(0f, -1f));
		Assert.False(emitter.emit);
		Assert.False(screech.isPlaying);
	}

	/// <summary>A train wheel turning its rim at 5 m/s while running at 2 m/s on a rail slips by 3 m/s
	/// (factor 2.5/24.5); a brake shoe's sparks follow the rim speed of the wheel it touches, whose
	/// radius is its collider's 0.5 times the wheel's own scale 2 (12.75 rad/s: factor 0.5).</summary>
	[Fact]
	public void RailAndBrakeShoeSparksFollowTheRimSpeedOfTheirWheel()
	{
		WheelOnRailSkidding onRail = null;
		SingleSkidding shoe = null;
		CircleCollider2D trainWheel = null, wheel = null;
		Collider2D rail = null, shoeCollider = null;
		EngineHost.Build(() =>
		{
			trainWheel = Wheel("TrainWheel", 1f, -5f * Mathf.Rad2Deg);
			trainWheel.GetComponent<Rigidbody2D>().velocity = new Vector2(2f, 0f);
			onRail = trainWheel.gameObject.AddComponent<WheelOnRailSkidding>();
			onRail.particlesGameObject = Sparks(trainWheel.gameObject);
			onRail.audioEffect = trainWheel.gameObject.AddComponent<AudioSource>();
			onRail.audioVolumeMax = 1f;
			onRail.maxValues.MinSize = 1f;
			rail = new GameObject("Rail").AddComponent<Collider2D>();
			rail.transform.position = new Vector3(0f, -1.5f, 0f);
			rail.gameObject.AddComponent<RailSkiddingMaterial>();

			wheel = Wheel("Wheel", 0.5f, 12.75f * Mathf.Rad2Deg);
			wheel.transform.localScale = new Vector3(2f, 2f, 1f);
			shoeCollider = new GameObject("BrakeShoe").AddComponent<Collider2D>();
			shoeCollider.gameObject.AddComponent<Rigidbody2D>();
			shoe = shoeCollider.gameObject.AddComponent<SingleSkidding>();
			shoe.wheelObject = wheel.gameObject;
			shoe.particlesGameObject = Sparks(wheel.gameObject);
			shoe.maxValues.MinSize = 1f;
		});
		EngineHost.Frame();
		ParticleEmitter railSparks = onRail.particlesGameObject.GetComponent<ParticleEmitter>();
		ParticleEmitter shoeSparks = shoe.particlesGameObject.GetComponent<ParticleEmitter>();
		Assert.False(railSparks.emit);

		EngineHost.CollisionEnter(trainWheel, rail, Vector2.zero, new Vector2(0f, -1f));
		EngineHost.CollisionStay(trainWheel, rail, Vector2.zero, new Vector2(0f, -1f));
		Assert.True(railSparks.emit);
		Assert.Equal(2.5f / 24.5f, railSparks.minSize, 3);
		Assert.Equal(2.5f / 24.5f, onRail.audioEffect.volume, 3);
		Assert.True(onRail.audioEffect.isPlaying);
		EngineHost.CollisionExit(trainWheel, rail, Vector2.zero, new Vector2(0f, -1f));
		Assert.False(railSparks.emit);
		Assert.False(onRail.audioEffect.isPlaying);

		EngineHost.CollisionStay(shoeCollider, wheel, Vector2.zero, Vector2.zero);
		Assert.True(shoeSparks.emit);
		Assert.Equal(0.5f, shoeSparks.minSize, 3);
		Assert.Equal(-1f, shoe.skiddingDirection);
	}

	/// <summary>A ball rolling at 15.5 deg/s (half way from 1 to 30) plays its rolling sound on the
	/// effects group at mid pitch, fading in over the contact frames, and stops below the minimum spin;
	/// its rotation sound's pitch follows the spin the same way.</summary>
	[Fact]
	public void RollingAndRotationSoundsFollowTheSpinOnTheEffectsGroup()
	{
		AudioMixerGroups groups = null;
		RotationEffect rotation = null;
		CircleCollider2D ball = null;
		Collider2D floor = null;
		EngineHost.Build(() =>
		{
			groups = MixerGroups();
			ball = Wheel("Ball", 0.5f, 15.5f);
			ball.gameObject.AddComponent<RollingEffect>().impactSound = new AudioClip();
			rotation = ball.gameObject.AddComponent<RotationEffect>();
			rotation.audioEffect = new GameObject("Whirr").AddComponent<AudioSource>();
			rotation.velocityRange.min = 1f;
			rotation.velocityRange.max = 30f;
			rotation.pitchRange.min = 1f;
			rotation.pitchRange.max = 2f;
			floor = new GameObject("Floor").AddComponent<Collider2D>();
		});
		EngineHost.Frame();
		AudioSource rolling = ball.GetComponent<AudioSource>();
		Assert.Same(groups.effectsDefaultGroup, rolling.outputAudioMixerGroup);
		Assert.Same(groups.effectsDefaultGroup, rotation.audioEffect.outputAudioMixerGroup);
		Assert.True(rotation.audioEffect.isPlaying);
		Assert.Equal(1.5f, rotation.audioEffect.pitch, 3);

		EngineHost.CollisionEnter(ball, floor, Vector2.zero, new Vector2(0f, -0.5f));
		Assert.True(rolling.isPlaying);
		Assert.Equal(1f, rolling.pitch, 3);
		Assert.Equal(0f, rolling.volume);
		for (int i = 0; i < 120; i++)
		{
			EngineHost.Frame();
			EngineHost.CollisionStay(ball, floor, Vector2.zero, new Vector2(0f, -0.5f));
		}
		Assert.InRange(rolling.volume, 0.48f, 0.5f);

		ball.GetComponent<Rigidbody2D>().angularVelocity = 0.5f;
		EngineHost.CollisionStay(ball, floor, Vector2.zero, new Vector2(0f, -0.5f));
		EngineHost.Frame();
		Assert.False(rolling.isPlaying);
		Assert.False(rotation.audioEffect.isPlaying);
	}

	/// <summary>Music players on the music group: one plays from Start, one while enabled, and the
	/// level's music, at the saved music volume times its factor, when play starts, if the level asks
	/// for music at start.</summary>
	[Fact]
	public void MusicPlayersStartFromStartWhileEnabledAndWhenPlayStarts()
	{
		GameData.PlayerOptions.volume.Music = 0.5f;
		AudioMixerGroups groups = null;
		LevelDetails details = null;
		MusicPlayer theme = null, jingle = null;
		AudioSource levelMusic = null;
		EngineHost.Build(() =>
		{
			groups = MixerGroups();
			details = Level();
			details.StartPlayingMusic = false;
			theme = new GameObject("Theme").AddComponent<MusicPlayer>();
			theme.gameObject.AddComponent<AudioSource>();
			theme.PlayOnStart = true;
			jingle = new GameObject("Jingle").AddComponent<MusicPlayer>();
			jingle.audioSource = new GameObject("JingleSource").AddComponent<AudioSource>();
			jingle.PlayOnEnable = true;
			levelMusic = new GameObject("LevelMusic").AddComponent<AudioSource>();
			levelMusic.gameObject.AddComponent<MusicPlayerOnPlay>().customVolumeFactor = 0.8f;
		});
		Assert.Same(groups.musicDefaultGroup, theme.audioSource.outputAudioMixerGroup);
		Assert.Same(groups.musicDefaultGroup, levelMusic.outputAudioMixerGroup);
		Assert.False(theme.audioSource.isPlaying);
		Assert.True(jingle.audioSource.isPlaying);
		Assert.Equal(0.4f, levelMusic.volume, 3);

		EngineHost.Frame();
		Assert.True(theme.audioSource.isPlaying);
		jingle.enabled = false;
		Assert.False(jingle.audioSource.isPlaying);

		GameEvents.instance.Trigger_OnStartPlay();
		Assert.False(levelMusic.isPlaying);
		details.StartPlayingMusic = true;
		GameEvents.instance.Trigger_OnStartPlay();
		Assert.True(levelMusic.isPlaying);
	}

	/// <summary>Music sensors answer only the pilot member they name, once: the accelerator raises the
	/// pitch; the change sets pitch, volume (times the music volume) and pauses, then goes away.</summary>
	[Fact]
	public void MusicSensorsChangeTheMusicOnceWhenTheirPilotEnters()
	{
		GameData.PlayerOptions.volume.Music = 0.5f;
		AudioSource music = null;
		Collider2D head = null, stranger = null, fastArea = null, changeArea = null;
		MusicChange change = null;
		EngineHost.Build(() =>
		{
			music = new GameObject("Music").AddComponent<AudioSource>();
			music.Play();
			head = new GameObject("Head").AddComponent<Collider2D>();
			stranger = new GameObject("OtherHead").AddComponent<Collider2D>();
			stranger.gameObject.AddComponent<CharacterMember>();
			fastArea = new GameObject("FastArea").AddComponent<Collider2D>();
			MusicAccelerator accelerator = fastArea.gameObject.AddComponent<MusicAccelerator>();
			accelerator.audioSource = music;
			accelerator.whoActivate = head.gameObject.AddComponent<CharacterMember>();
			accelerator.newPitch = 1.3f;
			changeArea = new GameObject("CalmArea").AddComponent<Collider2D>();
			change = changeArea.gameObject.AddComponent<MusicChange>();
			change.audioSource = music;
			change.whoActivate = accelerator.whoActivate;
			change.newPitch = 0.8f;
			change.newVolume = 0.8f;
			change.pause = true;
		});
		EngineHost.Frame();

		EngineHost.TriggerEnter(fastArea, stranger);
		Assert.Equal(1f, music.pitch);
		EngineHost.TriggerEnter(fastArea, head);
		Assert.Equal(1.3f, music.pitch);

		EngineHost.TriggerEnter(changeArea, head);
		EngineHost.TriggerEnter(fastArea, head);
		Assert.Equal(0.8f, music.pitch);
		Assert.Equal(0.4f, music.volume, 3);
		Assert.False(music.isPlaying);
		EngineHost.Frame();
		Assert.True(change == null);
	}

	/// <summary>The listener takes the master volume saved in the options once its wait is over; the
	/// options' audio switch turned off silences it whatever the saved volume.</summary>
	[Fact]
	public void TheAudioListenerTakesTheSavedMasterVolumeOnceItsWaitIsOver()
	{
		GameData.PlayerOptions.volume.Master = 0.5f;
		GameData.SavePlayerOptions();
		RunTypeInitializer(typeof(GameData));
		AudioListenerUpdater updater = null;
		EngineHost.Build(() =>
		{
			updater = new GameObject("AudioListener").AddComponent<AudioListenerUpdater>();
			updater.executeOnStart = true;
			updater.waitToStart = 1f;
		});
		EngineHost.Frames(55);
		Assert.Equal(1f, AudioListener.volume);
		EngineHost.Frames(10);
		Assert.Equal(0.5f, AudioListener.volume);

		updater.UpdateAudioListenersVolume(false);
		Assert.Equal(0f, AudioListener.volume);
	}

	/// <summary>The scene starts at dusk (AplicarCorSobreTudo, then gone); when the car hits the sensor,
	/// its actions set the mixer at once, tint the sign red over 1 s and fade the ambient light to
	/// night over 2 s (with no smooth time, at once); a dimmer fades its sprite from white to black
	/// over 2 s from the start.</summary>
	[Fact]
	public void ASensorHitSetsTheMixerTintsTheSignAndFadesTheLightToNight()
	{
		Color dusk = new Color(0.6f, 0.4f, 0.4f, 1f), night = new Color(0.1f, 0.1f, 0.3f, 1f);
		AudioMixer mixer = new AudioMixer();
		Collider2D sensor = null, car = null;
		ActionChangeAmbientLight toNight = null;
		SpriteRenderer sign = null, dimmed = null;
		AplicarCorSobreTudo atDusk = null;
		EngineHost.Build(() =>
		{
			atDusk = new GameObject("Dusk").AddComponent<AplicarCorSobreTudo>();
			atDusk.ambienteColor = dusk;
			atDusk.selfDestroyAfterStart = true;
			toNight = new GameObject("ToNight").AddComponent<ActionChangeAmbientLight>();
			toNight.enabled = false;
			toNight.smoothTime = 2f;
			toNight.finalColor = night;
			sign = new GameObject("Sign").AddComponent<SpriteRenderer>();
			ActionApplyColor tint = sign.gameObject.AddComponent<ActionApplyColor>();
			tint.smoothTime = 1f;
			tint.finalColor = Color.red;
			ActionUpdateAudioMixer quiet = new GameObject("Quiet").AddComponent<ActionUpdateAudioMixer>();
			quiet.mixer = mixer;
			quiet.parameters.Add(new ActionUpdateAudioMixer.ParameterValuePair { Name = "MusicVolume", Value = -20f });
			dimmed = new GameObject("Dimmed").AddComponent<SpriteRenderer>();
			ChangeColorDimmer dimmer = dimmed.gameObject.AddComponent<ChangeColorDimmer>();
			dimmer.smoothTime = 2f;
			dimmer.finalColor = new Color(0f, 0f, 0f, 1f);
			car = new GameObject("Car").AddComponent<Collider2D>();
			car.gameObject.AddComponent<Rigidbody2D>();
			sensor = new GameObject("Sensor").AddComponent<Collider2D>();
			OnCollideTrigger trigger = sensor.gameObject.AddComponent<OnCollideTrigger>();
			trigger.collideWith.Add(car.gameObject);
			trigger.actionList.AddRange(new ActionGeneric[] { quiet, tint, toNight });
		});
		EngineHost.Frames(60);
		Assert.Equal(dusk, RenderSettings.ambientLight);
		Assert.True(atDusk == null);
		Near(new Color(0.5f, 0.5f, 0.5f), dimmed.color);

		float value;
		EngineHost.CollisionEnter(sensor, car, new Vector2(5f, 0f), Vector2.zero);
		Assert.True(mixer.GetFloat("MusicVolume", out value));
		Assert.Equal(-20f, value);
		EngineHost.Frames(60);
		Near(Color.red, Tint(sign));
		Near(Color.Lerp(dusk, night, 0.5f), RenderSettings.ambientLight);
		Near(new Color(0f, 0f, 0f, 1f), dimmed.color);
		EngineHost.Frames(62);
		Near(night, RenderSettings.ambientLight);
		Assert.False(toNight.enabled);

		toNight.smoothTime = 0f;
		toNight.finalColor = dusk;
		toNight.Execute();
		EngineHost.Frame();
		Assert.Equal(dusk, RenderSettings.ambientLight);
	}

	/// <summary>Animation helpers in real time: pulses between 0.5 and 1.5 times their starting scale
	/// (one recalculating on enable), a title sliding in over 2 s then starting its blinker, a mover
	/// going to its target and back after waiting 1 s, a rotor at 45 deg/s reset on resume, and an icon
	/// breathing by 10 %.</summary>
	[Fact]
	public void AnimationHelpersReachTheirTargets()
	{
		ChangeScaleEffect pulse = null, recalculated = null;
		AnimatePosition title = null;
		Renderer blinker = null;
		Transform mover = null, rotor = null, icon = null;
		EngineHost.Build(() =>
		{
			pulse = new GameObject("Pulse").AddComponent<ChangeScaleEffect>();
			recalculated = new GameObject("Recalculated").AddComponent<ChangeScaleEffect>();
			recalculated.recalcOnEnable = true;
			foreach (ChangeScaleEffect p in new[] { pulse, recalculated })
			{
				p.transform.localScale = new Vector3(2f, 2f, 2f);
				p.minScaleFactor = new Vector3(0.5f, 0.5f, 0.5f);
				p.maxScaleFactor = new Vector3(1.5f, 1.5f, 1.5f);
			}
			title = new GameObject("Title").AddComponent<AnimatePosition>();
			title.finalPosition = new Vector3(4f, 0f, 0f);
			title.initialScale = title.finalScale = Vector3.one;
			title.activateOnDone.Add(title.gameObject.AddComponent<PiscaPiscaEffect>());
			blinker = title.gameObject.AddComponent<SpriteRenderer>();
			GameObject target = new GameObject("Target");
			target.transform.position = new Vector3(3f, 0f, 0f);
			ChangePositionEffect moving = new GameObject("Mover").AddComponent<ChangePositionEffect>();
			moving.target = target;
			mover = moving.transform;
			AutoRotation rotating = new GameObject("Rotor").AddComponent<AutoRotation>();
			rotating.degreesPerSecond = new Vector3(0f, 0f, 45f);
			rotor = rotating.transform;
			AnimateSize breathing = new GameObject("Icon").AddComponent<AnimateSize>();
			breathing.velocity = 10f;
			breathing.changeFactor = 0.1f;
			icon = breathing.transform;
		});
		Assert.False(title.enabled);
		title.enabled = true;
		EngineHost.Frame();
		Assert.InRange(pulse.transform.localScale.x, 1f, 1.04f);
		Assert.InRange(recalculated.transform.localScale.x, 1f, 1.04f);
		EngineHost.Frames(2);
		Assert.Equal(1.05f, icon.localScale.x, 2);
		EngineHost.Frames(28);
		Assert.Equal(2f, pulse.transform.localScale.x, 1);
		Assert.Equal(2f, recalculated.transform.localScale.x, 1);
		Assert.InRange(icon.localScale.x, 0.88f, 1.12f);
		EngineHost.Frames(29);
		Assert.Equal(2f, title.transform.localPosition.x, 2);
		Assert.Equal(45f, rotor.localEulerAngles.z, 1);
		Assert.Equal(0f, mover.localPosition.x);
		EngineHost.Frames(61);
		Assert.False(title.enabled);
		Assert.Equal(new Vector3(4f, 0f, 0f), title.transform.localPosition);
		Assert.InRange(mover.localPosition.x, 2.9f, 3.1f);
		Assert.True(blinker.enabled);
		EngineHost.Frames(62);
		Assert.False(blinker.enabled);
		Assert.InRange(mover.localPosition.x, -0.06f, 0.06f);

		GameEvents.instance.Trigger_OnResume();
		Assert.Equal(0f, rotor.localEulerAngles.z, 1);
	}

	/// <summary>Scene helpers: the sky keeps to the camera at its own depth; a sprite takes another's
	/// material and colour; a renderer is hidden, another sorted; a layer is set; the editor-only
	/// tinter leaves a device's scene; a plaque takes a frame's size and place (as ObjectiveFinish asks);
	/// the exhaust takes the car's velocity when shown, the dust half of it at each Execute; puffs go
	/// after their time; a GUI needle is centred on its position.</summary>
	[Fact]
	public void SceneHelpersReachTheirTargets()
	{
		Camera camera = null;
		Transform sky = null;
		SpriteRenderer source = null, copy = null, hidden = null, ordered = null;
		GameObject layered = null, tinter = null, frame = null, exhaust = null, puff = null, randomPuff = null;
		AjustBounds plaque = null;
		AddVelocityToEmitters dust = null;
		RotatableGuiItem needle = null;
		EngineHost.Build(() =>
		{
			camera = new GameObject("Camera").AddComponent<Camera>();
			camera.transform.position = new Vector3(7f, 3f, -10f);
			sky = new GameObject("Sky").AddComponent<SkyBackground>().transform;
			sky.position = new Vector3(0f, 0f, 50f);
			source = new GameObject("Source").AddComponent<SpriteRenderer>();
			source.color = Color.red;
			copy = new GameObject("Copy").AddComponent<SpriteRenderer>();
			copy.gameObject.AddComponent<CopyMaterialFrom>().otherRenderer = source;
			hidden = new GameObject("Hidden").AddComponent<SpriteRenderer>();
			hidden.gameObject.AddComponent<DisableRenderer>();
			ordered = new GameObject("Ordered").AddComponent<SpriteRenderer>();
			ordered.gameObject.AddComponent<RenderInOrder>().Order = 5;
			layered = new GameObject("Layered");
			layered.AddComponent<SetLayer>().setLayer = 9;
			tinter = new GameObject("Tinter");
			tinter.AddComponent<SetAllSpriteRendererMaterial>();
			frame = new GameObject("Frame");
			frame.AddComponent<SpriteRenderer>();
			frame.transform.localScale = new Vector3(4f, 2f, 1f);
			frame.transform.position = new Vector3(1f, 2f, 0f);
			plaque = new GameObject("Plaque").AddComponent<AjustBounds>();
			plaque.gameObject.AddComponent<SpriteRenderer>();
			plaque.equalThis = frame;
			Rigidbody2D car = new GameObject("Car").AddComponent<Rigidbody2D>();
			car.velocity = new Vector2(4f, 2f);
			exhaust = new GameObject("Exhaust");
			exhaust.SetActive(false);
			exhaust.AddComponent<EllipsoidParticleEmitter>();
			exhaust.AddComponent<AddVelocityToEmitter>().referenceBody2D = car;
			dust = new GameObject("Dust").AddComponent<AddVelocityToEmitters>();
			dust.referenceBody2D = car;
			dust.velocityFactor = 0.5f;
			dust.emitters.Add(dust.gameObject.AddComponent<EllipsoidParticleEmitter>());
			puff = new GameObject("Puff");
			puff.AddComponent<AudoDestroy>().destroyAfterTime = 1f;
			randomPuff = new GameObject("RandomPuff");
			randomPuff.AddComponent<AutoDestroy>().afterTimeMax = 1.5f;
			needle = new GameObject("Needle").AddComponent<RotatableGuiItem>();
			needle.transform.localPosition = new Vector3(100f, 50f, 0f);
		});
		Assert.Same(source.material, copy.material);
		Assert.Equal(Color.red, copy.color);
		Assert.Equal(9, layered.layer);
		plaque.AjustNow();
		Assert.Equal(new Vector3(4f, 2f, 1f), plaque.transform.localScale);
		Assert.Equal(new Vector3(1f, 2f, 0f), plaque.transform.position);
		exhaust.SetActive(true);
		Assert.Equal(new Vector3(4f, 2f, 0f), exhaust.GetComponent<ParticleEmitter>().worldVelocity);
		dust.Execute();
		dust.Execute();
		Assert.Equal(new Vector3(4f, 2f, 0f), dust.emitters[0].worldVelocity);

		EngineHost.Frame();
		Assert.Equal(new Vector3(7f, 3f, 50f), sky.position);
		Assert.False(hidden.enabled);
		Assert.Equal(5, ordered.sortingOrder);
		Assert.True(tinter == null);
		Assert.Equal(new Rect(36f, -14f, 128f, 128f), needle.rect);
		EngineHost.Frames(59);
		Assert.False(puff == null);
		EngineHost.Frames(62);
		Assert.True(puff == null);
		Assert.True(randomPuff == null);
	}

	/// <summary>A vehicle's lamp made while the level controller starts (its Start comes after the
	/// controller's end-of-Start event) takes the night or the day look of the level's period.</summary>
	[Theory]
	[InlineData(DayPeriod.Night, true)]
	[InlineData(DayPeriod.Afternoon, false)]
	public void AVehicleLampMadeDuringTheLevelStartTakesTheLookOfTheDayPeriod(DayPeriod period, bool isNight)
	{
		Sprite daySprite = new Sprite(), nightSprite = new Sprite();
		Material nightMaterial = new Material();
		SpriteRenderer lamp = null;
		EngineHost.Build(() =>
		{
			Level().period = period;
			lamp = new GameObject("FrontLight").AddComponent<SpriteRenderer>();
			LightPart part = lamp.gameObject.AddComponent<LightPart>();
			part.spriteForDay = daySprite;
			part.spriteForNight = nightSprite;
			part.materialForNight = nightMaterial;
		});
		Material before = lamp.material;
		GameEvents.instance.Trigger_OnLevelControllerStartMethodFinished();
		EngineHost.Frame();

		Assert.Same(isNight ? nightSprite : daySprite, lamp.sprite);
		Assert.Same(isNight ? nightMaterial : before, lamp.material);
	}

	/// <summary>The background loader builds, under itself, the sky and ground prefabs its setting names
	/// (the scene holds the names as numbers), at their positions with their look: a white sprite takes
	/// the colour, a coloured one goes half way; a named prefab that isn't there is left out.</summary>
	[Fact]
	public void TheBackgroundLoaderBuildsTheSkyAndGroundItsSettingNames()
	{
		TelleVia.Background.SkyName skyName = (TelleVia.Background.SkyName)1;
		TelleVia.Background.GroundName groundName = (TelleVia.Background.GroundName)2;
		Material grass = new Material();
		EngineHost.Prefab(TelleVia.Background.PathTo.SkyPrefabs + skyName, go => go.AddComponent<SpriteRenderer>());
		EngineHost.Prefab(TelleVia.Background.PathTo.GroundPrefabs + groundName, go =>
		{
			go.AddComponent<SpriteRenderer>();
			GameObject hills = new GameObject("Hills");
			hills.transform.parent = go.transform;
			hills.AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 1f, 1f);
		});
		BackgroundLoader loader = null;
		EngineHost.Build(() =>
		{
			loader = new GameObject("Background").AddComponent<BackgroundLoader>();
			loader.setting.deepSky = (TelleVia.Background.DeepSkyName)3;
			loader.setting.sky = skyName;
			loader.setting.ground = groundName;
			loader.setting.skyPosition = new Vector3(0f, 10f, 20f);
			loader.setting.groundPosition = new Vector3(0f, -2f, 0f);
			loader.setting.groundAppear.changeColor = true;
			loader.setting.groundAppear.color = Color.red;
			loader.setting.groundAppear.changeMaterial = true;
			loader.setting.groundAppear.material = grass;
		});

		Assert.Equal(2, loader.transform.childCount);
		Transform sky = GameObject.Find("sky").transform, ground = GameObject.Find("ground").transform;
		Assert.Same(loader.transform, sky.parent);
		Assert.Same(loader.transform, ground.parent);
		Assert.Equal(new Vector3(0f, 10f, 20f), sky.position);
		Assert.Equal(new Vector3(0f, -2f, 0f), ground.position);
		Assert.Equal(Color.white, sky.GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.red, ground.GetComponent<SpriteRenderer>().color);
		SpriteRenderer hillsLook = ground.GetChild(0).GetComponent<SpriteRenderer>();
		Assert.Equal(new Color(0.5f, 0f, 0.5f, 1f), hillsLook.color);
		Assert.Same(grass, hillsLook.material);
	}
}
