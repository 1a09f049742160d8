/// <summary>
/// Touchable group.
/// </summary>
public enum TouchableGroup {
	/// <summary>
	/// NoFiltering is 0, the default for any group field left unset.
	/// </summary>
	NoFiltering,
	Menu,
	MessageBox,
	SceneElement
}
