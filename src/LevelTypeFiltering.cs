/// <summary>
/// Filter choice for levels: all of them, only normal, or only special.
/// </summary>
public enum LevelTypeFiltering {
	All,
	OnlyNormal,
	OnlySpecial
}
