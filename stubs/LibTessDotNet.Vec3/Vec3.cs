// Stand-in for LibTessDotNet's Vec3 (the triangulator's vertex position): a plain value with X, Y, Z.
namespace LibTessDotNet
{
	public struct Vec3
	{
		public float X, Y, Z;

		public Vec3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
