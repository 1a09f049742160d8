/*
 * Loads a prefab from Resources and instantiates it at this object's position when createNow is
 * ticked. It works in edit mode as well as play mode, and it renames the new copy.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TestRunAtEdit : MonoBehaviour {
	public bool createNow;
	public string loadPrefab = "Entities/Vehicles/Parts/Jeep/JeepEscape1";

	void Start () {
	}
	
	void Update () {
		if (createNow){
			// Cleared before loading, so each tick creates at most one instance.
			createNow = false;
			if (!string.IsNullOrEmpty(loadPrefab)){
				Object loaded = Resources.Load(loadPrefab, typeof(GameObject));
				GameObject go = (GameObject) Object.Instantiate(loaded);
				if (null != go){
					go.name = "___CriatedInEditMode";
					go.transform.position = gameObject.transform.position;
				}
			}
		}
	}

}
