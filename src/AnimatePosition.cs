/*
 * Moves this transform in local space from an initial to a final position, scale and Euler
 * rotation over interval seconds of real time, then enables the behaviours in activateOnDone.
 * Awake snaps to the initial pose and, with disableOnAwake, leaves the component off until
 * something enables it. Each OnEnable restarts the clock and, in play mode, switches the
 * activateOnDone behaviours off so they wait for the end. Outside play mode Update does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MinMaxValue {
  public float min;
  public float max;
}

[ExecuteInEditMode]
public class AnimatePosition : MonoBehaviour {
  public Vector3 initialPosition = new Vector3();
  public Vector3 initialScale = new Vector3();
  public Vector3 initialRotation = new Vector3();

  public Vector3 finalPosition = new Vector3();
  public Vector3 finalScale = new Vector3();
  public Vector3 finalRotation = new Vector3();

  public List<MonoBehaviour> activateOnDone = new List<MonoBehaviour>();

  public float interval = 2f;
  public bool disableOnAwake = true;

  private float enableTime;
  private float currentInterval;
  private float currentTimeFactor;

  private Vector3 currentPosition = new Vector3();
  private Vector3 currentScale = new Vector3();

	// Use this for initialization
	void Awake () {
    if(disableOnAwake) {
      enabled = false;
    }
    SetOnInitialPosition();
	}
  
  void OnEnable() {
    enableTime  = Time.realtimeSinceStartup;
    if(Application.isPlaying) {
      foreach(MonoBehaviour toEnable in activateOnDone) {
        toEnable.enabled = false;
      }
    }
  }

  // Use this for initialization
  void Start () {
  }

  private void SetOnInitialPosition() {
    gameObject.transform.localPosition = initialPosition;
    gameObject.transform.localScale = initialScale;
    gameObject.transform.localEulerAngles = initialRotation;
  }

  private void SetOnFinalPosition() {
    gameObject.transform.localPosition = finalPosition;
    gameObject.transform.localScale = finalScale;
    gameObject.transform.localEulerAngles = finalRotation;
  }
  
	// Update is called once per frame
	void Update () {
    if(Application.isPlaying) {
      currentInterval = Time.realtimeSinceStartup - enableTime;
      // InverseLerp clamps to 0..1: with interval 2 and 1 s elapsed the factor is 0.5, so every
      // vector sits halfway, and past 2 s it stays at exactly 1, which the equality check below
      // depends on.
      currentTimeFactor = Mathf.InverseLerp(0, interval, currentInterval);
      
      gameObject.transform.localPosition = Vector3.Lerp(initialPosition, finalPosition, currentTimeFactor);
      gameObject.transform.localScale = Vector3.Lerp(initialScale, finalScale, currentTimeFactor);
      // Each Euler component is lerped on its own, so going from 350 to 10 degrees turns the long
      // way through 180.
      gameObject.transform.localEulerAngles = Vector3.Lerp(initialRotation, finalRotation, currentTimeFactor);
      if(currentTimeFactor == 1) {
        enabled = false;
        foreach(MonoBehaviour toEnable in activateOnDone) {
          toEnable.enabled = true;
        }
      }
    }
	}
}
