/*
 * Logs each incoming call and forwards its string argument to the same-named method on the
 * PluginResource instance.
 */
using UnityEngine;

public class GoogleUnityReceiver : MonoBehaviour {
	
	void InitFinished(string str) {
		PluginResource.printLog("GoogleUnityReceiver InitFinished(), "+str);
		
		PluginResource.getInstance().InitFinished(str);
	}
	
	void shareFinished(string arg) {
		PluginResource.printLog ("GoogleUnityReceiver shareFinished(), " + arg);
		PluginResource.getInstance().shareFinished(arg);
	}
	
}
