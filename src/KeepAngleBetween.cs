/*
 * Snaps this object's world Z rotation to other's plus angleOffset whenever they differ by more
 * than toleranceAngle degrees; OnEnable disables the component when other is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepAngleBetween : MonoBehaviour {
  public GameObject other;
  public float angleOffset;

  private float newEulerAngle_Z;
  private Vector3 newEulerAngles = new Vector3(0, 0, 0);

  public float angleDiff;

  public float ajustTime = 0.1f;

  public float toleranceAngle= 2f;
    
    // Use this for initialization
    void OnEnable() {
      if(null == other) {
        this.enabled = false;
        return;
      }
      
      newEulerAngles = gameObject.transform.eulerAngles;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
      // The difference is not wrapped, so 359 against 1 with offset 0 reads 358 and snaps.
      angleDiff = Mathf.Abs(gameObject.transform.eulerAngles.z - other.transform.eulerAngles.z - angleOffset);
      if(angleDiff > toleranceAngle) {
        newEulerAngles.z = other.transform.eulerAngles.z + angleOffset;
        gameObject.transform.eulerAngles = newEulerAngles;
      }
	}
}
