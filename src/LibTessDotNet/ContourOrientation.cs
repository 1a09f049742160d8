namespace LibTessDotNet
{
	/// <summary>
	/// Orientation of a contour.
	/// </summary>
	public enum ContourOrientation
	{
		/// <summary>
		/// Original orientation of a contour.
		/// </summary>
		Original = 0,
		/// <summary>
		/// Clockwise orientation of a contour.
		/// </summary>
		Clockwise = 1,
		/// <summary>
		/// Counter-clockwise orientation of a contour.
		/// </summary>
		CounterClockwise = 2,
	}
}
