using UnityEngine;

/// <summary>
/// Destroys its object destroyAfterTime seconds of real time after Start.
/// </summary>
public class AudoDestroy : MonoBehaviour {
  private float startTime;

  public float destroyAfterTime = 3f ;

  // Use this for initialization
	void Start () {
    startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
    if((Time.realtimeSinceStartup - startTime) > destroyAfterTime) {
      Destroy(gameObject);
    }
	}
  
}
