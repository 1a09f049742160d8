/*
 * Delays a set of effects: Execute enables the component, OnEnable records the real-time start,
 * and once more than interval seconds pass, Update switches itself off, enables each non-null
 * listed behaviour and executes each non-null listed action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionTimer : ActionGeneric {
  private float starttime;
  public float interval;
  public float timing;
  public List<Behaviour> enableBehaviors = new List<Behaviour>();
  public List<ActionGeneric> executeActions = new List<ActionGeneric>();

  void Awake() {
    enabled = false;
  }
  
  void OnEnable() {
    starttime = Time.realtimeSinceStartup;
  }

  void Update() {
     timing = Time.realtimeSinceStartup - starttime;
     if(timing > interval) {
       // Disabling first makes the effects fire once per Execute, and a later Execute restarts the
       // wait.
       enabled = false;
       foreach(Behaviour toActivate in enableBehaviors) {
         if(null != toActivate) {
           toActivate.enabled = true;
         }
       }
       foreach(ActionGeneric toExecute in executeActions) {
         if(null != toExecute) {
           toExecute.Execute();
         }
       }
     }
  }

  public override void Execute () {
     enabled = true;
  }
}
