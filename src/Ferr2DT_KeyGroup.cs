using Ferr;

public enum Ferr2DT_ColorType {
	SolidColor,
	Gradient,
	DistanceGradient,
	PreserveVertColor,
}


public enum Ferr2DT_FillMode {
	Closed,
	Skirt,
	None,
	InvertedClosed,
	FillOnlyClosed,
	FillOnlySkirt,
}


public enum Ferr2DT_TerrainDirection {
	Top,		// The up polygon, or the 'closed' portion of the poly
	Left,		// The left polygon
	Right,		// The right polygon
	Bottom,		// The bottom polygon
	/// <summary>
	/// The value 100 keeps None apart from the four sides, which take 0 to 3.
	/// </summary>
	None = 100,	// No special values, meaning you have to pass in your own normals and tangents for the poly
}
