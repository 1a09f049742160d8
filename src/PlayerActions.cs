/// <summary>
/// Player actions.
/// </summary>
public static class PlayerActions {
	
	
	/// <summary>
	/// Nested classes group action name string constants by kind, here opening a scene and
	/// touching.
	/// </summary>
	public static class OpenScene {
		public const string DONATE = "OPEN_DONATE_SCENE";
	}
	
	
	public static class Touch {
		public const string MODULE_2PLAYERS = "TOUCH_MODULE_2PLAYERS";
	}
	
	
}
