using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses the X/Y scale between (1 - changeFactor) and (1 + changeFactor) times the scale captured
/// at Start, and forces Z to 1.
/// </summary>
public class AnimateSize : MonoBehaviour {
  private Vector3 originalScale;

  // velocidade da animação
  public float velocity ;
  // máximo de alteração do scale
  public float changeFactor;

  private float signal = 1f;

  private float sizeFactor = 1f;

	// Use this for initialization
	void Start () {
    originalScale = gameObject.transform.localScale;
	}

  private void CalculateNextFactor() {
    if(sizeFactor >= (1f + changeFactor)) {
      signal = -1;
    } else if(sizeFactor <= (1f - changeFactor)) {
      signal = 1;
    }

    // Each step is deltaTime * velocity * changeFactor. Example: velocity 2 and changeFactor 0.1
    // at 60 fps gives about 0.0033 per frame. The bounds are checked before the step, so the
    // factor can overshoot by one step.
    sizeFactor = sizeFactor + (signal * ((Time.deltaTime * velocity) * changeFactor) );
  }
	
	// Update is called once per frame
	void Update () {
    CalculateNextFactor();
    Vector3 newScale = new Vector3(originalScale.x * sizeFactor, originalScale.y * sizeFactor, 1);
    gameObject.transform.localScale = newScale;
	}
}
