using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// lastIdx is static, so it is shared by every RandomObjects and lives for the whole session.
/// </summary>
public class RandomObjects : MonoBehaviour
{
	public List<GameObject> objectsRandom = new List<GameObject> ();
	private static int lastIdx = 0;

	void Start ()
	{
		// The int Range upper bound is excluded, so Count lets every entry be picked.
		int idx = Random.Range (0, objectsRandom.Count);
		// Avoids showing the same index as the last instance by moving to the next one, wrapping
		// to 0.
		if (RandomObjects.lastIdx == idx) {
			if (idx < objectsRandom.Count - 1) {
				idx++;
			} else {
				idx = 0;
			}
		}
		RandomObjects.lastIdx = idx;

		for (int i = 0; i < objectsRandom.Count; i++) {
			objectsRandom [i].SetActive (i == idx);
		}
	}
	
	void Update ()
	{
	
	}
}
