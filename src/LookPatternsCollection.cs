/*
 * Holds a serialized list of LookPattern entries on a component so a prefab can store them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LookPatternsCollection : MonoBehaviour {
	[Tooltip ("Configure in your prefab to keep a pattern list save in the project")]
	public List<LookPattern> patterns = new List<LookPattern> ();
}
