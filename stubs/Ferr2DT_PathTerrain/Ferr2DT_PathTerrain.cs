// Stand-in for the Ferr2D terrain tool's path terrain (Ferr2DT_PathTerrain): holds the values the game sets
// and counts Build calls for the host; no mesh is made. (The game's Ferr2D_IPath lives in the game's own
// assembly, so this stand-in can't declare it; nothing in the game uses the terrain through it.)
using UnityEngine;

public class Ferr2DT_PathTerrain : MonoBehaviour
{
	public Color vertexColor = Color.white;
	public float fillZ;

	public int BuildCount { get; private set; }
	public bool LastFullBuild { get; private set; }

	public void Build(bool fullBuild)
	{
		BuildCount++;
		LastFullBuild = fullBuild;
	}
}
