using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// realiza a quebra pela distancia de 2 game objects.
/// </summary>
/// <remarks>
/// Muito util parar prender um game object a outro com comprimento máximo.<p>
/// **Status:** Stable
/// </remarks>
public class BreakableByDistance : BreakableBase {

  /// <summary>
  /// Objeto a ser utilizado na medição
  /// </summary>
  /// <remarks>
  /// Utiliza o gameObject atual caso não tenha sido configurado.
  /// </remarks>
  public GameObject dstObjectA;
  /// <summary>
  /// segundo objeto a ser utilizado como referência 
  /// </summary>
  public GameObject dstObjectB;
  /// <summary>
  /// Usado para debug. realiza a medição atual da variável
  /// </summary>
  [HideInInspector]
  public float currentDistance;
  /// <summary>
  /// Usado para debug. marca a variável com o valor de distância máxima
  /// </summary>
  public float dstMaxMeasured;
  /// <summary>
  /// Desativa uma lista de objetos de distance joints 2d ao quebrar
  /// </summary>
  /// <remarks>
  /// Importatne quando utilizando a a soma de quebras
  /// </remarks>
  public List<GameObject> DisableDistanceJointOn = new List<GameObject>();
  /// <summary>
  /// distancia máxima, ao estourar a distância, ele quebra.
  /// </summary>
  public float dstMaxDistance = 1;

   /// <summary>
   /// avisa para start
   /// </summary>
   protected override void Start () {
     base.Start();
     // Defaults to this object, so only dstObjectB has to be set.
     if(null == dstObjectA) {
       dstObjectA = gameObject;
     }
   }
  
  /// <summary>
  /// utilize sou efetuar sobrescrita desse método em classe derivada.
  /// </summary>
  protected override void Update () {
    base.Update();
    if(flagBroken) {
      return;
    }
    
    // If dstMaxDistance is 0 or less, or B is missing, the distance check is off; only breakNow
    // can still break the object.
    if(null != dstObjectB && dstMaxDistance > 0f) {
      // The distance is measured in the XY plane only. Z is ignored.
      Vector2 a = new Vector2(dstObjectA.transform.position.x - dstObjectB.transform.position.x, dstObjectA.transform.position.y - dstObjectB.transform.position.y);
      currentDistance = a.magnitude;
      dstMaxMeasured = Mathf.Max(currentDistance, dstMaxMeasured);
      if( currentDistance > dstMaxDistance ) {
         // The joints are disabled before the break runs, so the listeners and actions already see
         // them off. A null entry in the list throws.
         DisableOptionalDistanceJoints();
         base.BreakNow();
      }
    }
  }

  private void DisableOptionalDistanceJoints() {
    foreach(GameObject toDisable in DisableDistanceJointOn) {
       DistanceJoint2D distJoint2d = toDisable.GetComponent<DistanceJoint2D>() ;
       if(null != distJoint2d) {
          distJoint2d.enabled = false ;
       }
    }
  }
}
