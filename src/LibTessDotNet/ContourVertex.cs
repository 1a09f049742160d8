namespace LibTessDotNet
{
	/// <summary>
	/// Contour point pairing a Vec3 position with an arbitrary data object.
	/// </summary>
	public struct ContourVertex
	{
		public Vec3 Position;
		public object Data;
	}
}
