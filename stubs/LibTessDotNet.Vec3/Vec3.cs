// Stand-in for LibTessDotNet's Vec3 (the triangulator's vertex position): the game only names the type.
namespace LibTessDotNet
{
	public struct Vec3
	{
	}
}
