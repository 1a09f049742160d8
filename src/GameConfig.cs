/// <summary>
/// Global mutable static settings: a story feature flag, wheel-skid effect velocities in a nested
/// class, and a test flag for enabling all levels.
/// </summary>
public static class GameConfig
{
	#region Feature Flags
	public static bool storyEnabled = true;
	#endregion


	#region Children Classes
	public static class Effects
	{
		#region Children Classes
		public static class WheelSkidding
		{
			public static float worldVelocityZ;
			public static float rndVelocityZ = 0;
		}//
		#endregion
	}//____________________________________________________________________________________________

	#endregion


	public static bool Teste_EnableAllLevels;


}//EOF
