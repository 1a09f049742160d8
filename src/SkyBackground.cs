/*
 * Keeps this sprite backdrop on the main camera's x and y while it keeps its own depth.
 */
using UnityEngine;

public class SkyBackground : MonoBehaviour {


	private Vector3		newPosition;


	void Start () {

		SpriteRenderer s = this.gameObject.GetComponent<SpriteRenderer>();
		if(null != s)
		{
			s.enabled = true;
		}
	
		this.newPosition = this.gameObject.transform.position;

	}//_______________________________________________


	/// <summary>
	/// Only z comes from the cached start position, so the backdrop keeps its depth as the camera
	/// moves.
	/// </summary>
	void Update () {

		this.newPosition.Set(Camera.main.transform.position.x,
		                     Camera.main.transform.position.y,
		                     this.newPosition.z);
		this.gameObject.transform.position = this.newPosition;
	}//_______________________________________________


}//EOF
