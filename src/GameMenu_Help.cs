/*
 * A MonoBehaviour with empty Start and Update, so attaching it adds no behaviour.
 */
using UnityEngine;

public class GameMenu_Help : MonoBehaviour {



	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
