using UnityEngine;

/// <summary>
/// Receives the sharing plugin's callbacks forwarded by GoogleUnityReceiver and logs them.
/// </summary>
public class PluginResource
{
	private static PluginResource _instance = new PluginResource();

	public static PluginResource getInstance()
	{
		return _instance;
	}

	public static void printLog(string msg)
	{
		Debug.Log(msg);
	}

	public void InitFinished(string str)
	{
		printLog("PluginResource InitFinished(), " + str);
	}

	public void shareFinished(string arg)
	{
		printLog("PluginResource shareFinished(), " + arg);
	}
}
