/*
 * While a touch that hits this object's GUITexture is held still, eases the camera's field of view
 * toward 90; a touch ending on it eases it toward 85.
 */
using UnityEngine;

public class ZoomOutFieldOfView : MonoBehaviour
{
    public Rigidbody2D _body;
    public Camera _cam;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (GetComponent<GUITexture>().HitTest(Input.GetTouch(i).position))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Stationary)
                    {
                        // A factor of 2 × deltaTime is about 0.033 at 60 fps, so each frame closes
                        // roughly 3% of the gap.
                        _cam.fieldOfView = Mathf.Lerp(_cam.fieldOfView, 90, 2 * Time.deltaTime);
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        _cam.fieldOfView = Mathf.Lerp(_cam.fieldOfView, 85, 2 * Time.deltaTime);
                      
                    }
                }
            }
        }
	}
}
