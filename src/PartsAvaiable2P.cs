/// <summary>
/// Parts avaiable2 p.
/// </summary>
public static class PartsAvaiable2P {
	
	/// <summary>
	/// A const value is compiled into its callers, so changing it means rebuilding them.
	/// </summary>
	public const string fileName2P = "wof_avaiableParts_2P.dat";
	
}
