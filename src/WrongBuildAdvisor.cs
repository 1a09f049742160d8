/*
 * Component holding one GameObject reference; its Awake is empty.
 */
using UnityEngine;

public class WrongBuildAdvisor : MonoBehaviour {

	public GameObject adviseObject;

	void Awake() {
	}
	
}
