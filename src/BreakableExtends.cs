using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A break listener that disables one random joint from a list and every distance joint in a second
/// list.
/// </summary>
public class BreakableExtends : IOnBreakListener {
  public List<Joint2D> randonJointToDisable = new List<Joint2D>();
  public List<DistanceJoint2D> alwaysDisableDistance = new List<DistanceJoint2D>();
  
  public override void OnBreak(GameObject objectBroken) {
    if(randonJointToDisable.Count > 0) {
      // o componente desabilitado é aleatório pois realiza a amostragem com base na contagem
      // atual da lista.
      int rand = UnityEngine.Random.Range(0, randonJointToDisable.Count);
      Joint2D alerito = randonJointToDisable[rand];
      if(null != alerito) {
        alerito.enabled = false;
      }
    }

    foreach(DistanceJoint2D distance in alwaysDisableDistance) {
      // A null entry here throws.
      distance.enabled = false;
    }

  }
}
