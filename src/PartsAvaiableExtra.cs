/// <summary>
/// Holds one file name constant for the available extra parts data.
/// </summary>
public static class PartsAvaiableExtra {
	
	public const string fileName = "wof_avaiableParts_extra.dat";
}
