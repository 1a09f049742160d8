/*
 * Copies GameFlags.currentError into this object's TextMesh every frame, and throws at start if
 * there is none.
 */
using UnityEngine;

public class ShowCurrentError : MonoBehaviour {
	
	private TextMesh text;
	
	private void Start() {
		this.text = gameObject.GetComponent<TextMesh>();
		if(null == this.text) {
			throw new UnityException("confira o [ShowResolution]");
		}
	}
	
	private void Update() {
		text.text = GameFlags.currentError;
	}
}
