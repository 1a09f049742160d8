/*
 * Records once, under the GameData lock, that the donate scene was opened, saving the list only
 * when the flag is new.
 */
using UnityEngine;

public class DonateSceneLogic : MonoBehaviour {

	public string ActionIDUsed = "OPEN_DONATE_SCENE";
	
	void Start () {
		GameData.Lock();
		try {
			if(!GameData.alreadyDone.Has("OPEN_DONATE_SCENE")) {
				GameData.alreadyDone.Set("OPEN_DONATE_SCENE");
				GameData.SaveAlreadyList();
			}
		} finally {
			GameData.Unlock();
		}
	}
}
