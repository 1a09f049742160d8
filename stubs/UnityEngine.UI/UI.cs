// Stand-in for the Unity UI package (UnityEngine.UI): the game only imports the namespace and uses none of
// its types; a placeholder type makes the namespace exist.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}
