/*
 * Each frame sets this object's world Z rotation from the XY vector running from relativeObject to
 * this object, shifted by angleOffset, keeping its X and Y rotation; it disables itself on enable
 * when relativeObject is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepRelativeAngle : MonoBehaviour {
  public GameObject relativeObject;

  public float currentAngle;
  public float angleApplied;
  public float angleOffset = -90;

  public float ajustTime = 0.1f;

  private Vector3 newEulerAngles = new Vector3(0, 0, 0);

  public Vector2 thisPosition2D;
  public Vector2 otherPosition2D;

  public Vector2 distance;

    
    // Use this for initialization
    void OnEnable() {
      if(null == relativeObject) {
        this.enabled = false;
        return;
      }
    }
	
	// Update is called once per frame
	void Update () {
      thisPosition2D.Set(gameObject.transform.position.x, gameObject.transform.position.y);
      otherPosition2D.Set(relativeObject.transform.position.x, relativeObject.transform.position.y);
      distance = (thisPosition2D - otherPosition2D);
      
      newEulerAngles = gameObject.transform.eulerAngles;
      
      // Atan of dy/dx only spans -90 to 90 degrees, so the sign of dx decides how the offset
      // applies: with offset -90, a vector (1,1) gives 45+90 = 135, and (-1,-1) gives 45-90 = -45.
      currentAngle = (180/(Mathf.PI)) * Mathf.Atan(distance.y/distance.x);
      if(distance.x < 0) {
        angleApplied = (currentAngle + angleOffset);
      } else {
        angleApplied = (currentAngle - angleOffset);
      }
      newEulerAngles.z = angleApplied;
      
      gameObject.transform.eulerAngles = newEulerAngles;
	}
}
