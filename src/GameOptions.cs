using System;

/// <summary>
/// The player's options: joystick, frame rate and volumes.
/// </summary>
[Serializable]
public class GameOptions {
	public JoystickOption joystick = new JoystickOption();
	public QualityOption quality = new QualityOption();
	public VolumeOption volume = new VolumeOption();

	[Serializable]
	public class JoystickOption {
		public JoystickID id = JoystickID.JOYSTICK_1_TouchScreen_TwoHands;

		public JoystickID GetJoystickID() {
			return id;
		}

		public void SetJoystickID(JoystickID id) {
			this.id = id;
		}
	}

	[Serializable]
	public class QualityOption {
		/// <summary>
		/// Application.targetFrameRate.
		/// </summary>
		public int FPS = 60;
	}

	/// <summary>
	/// Master and Music are used as on (1) or off (0); MusicPaused multiplies Master while paused.
	/// </summary>
	[Serializable]
	public class VolumeOption {
		public float Master = 1f;
		public float Music = 1f;
		public float MusicPaused = 1f;
	}
}
