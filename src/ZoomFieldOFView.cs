/*
 * While a touch rests still on this GUITexture, eases the camera's field of view toward 30 at a
 * rate of 2 per second of frame time. A touch that ends on it moves the field of view only one
 * such step toward 40.
 */
using UnityEngine;

public class ZoomFieldOFView : MonoBehaviour 
{
	
	public Rigidbody2D _body;
	public Camera _cam;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount > 0)
		{
			for (int i = 0;  i < Input.touchCount; i++) 
			{
				if(GetComponent<GUITexture>().HitTest((Vector3)Input.GetTouch(i).position))
				{
					if(Input.GetTouch(i).phase == TouchPhase.Stationary)
					{
						_cam.fieldOfView = Mathf.Lerp(_cam.fieldOfView, 30.0f, 2.0f * Time.deltaTime);
					}
					
					if(Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						_cam.fieldOfView = Mathf.Lerp(_cam.fieldOfView, 40.0f, 2.0f * Time.deltaTime);
					}
				}
			}
		}
	}
}
