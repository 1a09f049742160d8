/*
 * At start, reparents the assigned makeItChild under this object's transform; nothing happens if
 * it is unassigned.
 */
using UnityEngine;

public class TesteParent : MonoBehaviour {

	public	GameObject		makeItChild;

	void Start () {
		
		if (null != this.makeItChild)
		{
			Transform myParent = this.transform;

			this.makeItChild.transform.parent = myParent;
		}

	}//____________________________________________________
	
	void Update () {
	
	}//_____________________________

}//EOF
