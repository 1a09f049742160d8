/*
 * Static menu flags: a purchase-in-progress flag and a block on closing the current scene, both
 * cleared by ResetFlags.
 */
using UnityEngine;

public static class GameMenuFlags 
{
	public static bool ProcessingPurchase = false;
	public static bool CanCloseCurrentScene
	{
		get { return DontCloseCurrentScene == false; }
	}

    public static void ResetFlags()
    {
        DontCloseCurrentScene = false;
        ProcessingPurchase = false;
    }

	public static bool DontCloseCurrentScene = false;
}
