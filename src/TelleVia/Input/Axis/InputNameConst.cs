/*
 * Holds the input-axis name suffixes and builds per-player input names by adding the letter P and
 * the player number in front.
 */
namespace TelleVia.Input.Axis
{
	public static class InputNamePattern {
			
		public const string Axis1_x = "Axis1X";
		public const string Axis1_y = "Axis1Y";
		public const string Axis2_x = "Axis2X";
		public const string Axis2_y = "Axis2Y";
		public const string Brake = "Brake";
		public const string Turbo = "Turbo";
		public const string Door = "Door";
		public const string ToggleLights ="Light";
        public const string Horn = "Horn";
        public const string DecoupleAll = "Test";

		public static string GetName(PlayerNumber playerNumber, string inputSufix)
		{
			// For example, a player number whose int value is 1 combined with the Brake suffix
			// gives "P1Brake".
			string fullInputName = string.Format("P{0}{1}", (int)playerNumber, inputSufix);
			
			return fullInputName;
		}
	}

    /// <summary>
    /// A plain holder with one input name per control, matching the suffixes above except
    /// DecoupleAll; nothing in this namespace fills it.
    /// </summary>
    public class PlayerInputNames
    {
        public string Axis1_x;
        public string Axis1_y;
        public string Axis2_x;
        public string Axis2_y;
        public string Brake;
        public string Turbo;
        public string Door;
        public string ToggleLights;
        public string Horn;
    };
}
