using UnityEngine;

/// <summary>
/// Destroys its object after a random time between afterTimeMin and afterTimeMax, fixed once at
/// Start.
/// </summary>
public class AutoDestroy : MonoBehaviour {
  private float destroyAfterTime;
  private float startTime;
  // intervalo de destruição.
  public float afterTimeMin = 1;
  public float afterTimeMax = 2;

  // Use this for initialization
  void Start() {
    // With float arguments both ends are inclusive. If min is greater than max, the result still
    // lies between them.
    destroyAfterTime = UnityEngine.Random.Range(afterTimeMin, afterTimeMax);
    startTime = Time.realtimeSinceStartup;
  }
	
	// Update is called once per frame
	void Update () {
    if((Time.realtimeSinceStartup - startTime) > destroyAfterTime) {
      Destroy(gameObject);
    }
	}
}
