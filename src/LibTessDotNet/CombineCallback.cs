namespace LibTessDotNet
{
	/// <summary>
	/// Delegate that takes a position, an object array and a float array, and returns an object.
	/// </summary>
	public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);
}
