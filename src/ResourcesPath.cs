/// <summary>
/// Resources path.
/// </summary>
public static class ResourcesPath {
#region [A-F]



#endregion

#region [G-L]



#endregion

#region [M-R]



#endregion

#region [S-Z]



#endregion

#region Valores para o Resources.Load Ajuda a manter a consistencia nestes caminhos 
	
	/// <summary>
	/// Folder prefixes for Resources.Load, each ending in a slash so an asset name can be appended
	/// directly.
	/// </summary>
	public const string VehicleParts = "Entities/Vehicles/Parts/";	
	public const string Backgrounds = "Backgrounds/";
	
	/// <summary>
	/// Separate from the plural Backgrounds prefix above; the two strings are not interchangeable.
	/// </summary>
	public const string Background = "Background/";	
	
	public const string Text = "Text/";
#endregion

}
