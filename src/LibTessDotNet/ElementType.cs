namespace LibTessDotNet
{
	/// <summary>
	/// Three output element kinds, with explicit values 0 to 2.
	/// </summary>
	public enum ElementType
	{
		Polygons = 0,
		ConnectedPolygons = 1,
		BoundaryContours = 2,
	}
}
