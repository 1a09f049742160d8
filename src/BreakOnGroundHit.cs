using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quebra automaticamente o objeto quando toca no chão
/// </summary>
/// <remarks>
/// ***Status:*** Production
/// </remarks>
public class BreakOnGroundHit : MonoBehaviour {
  /// <summary>
  /// comportamento quebrável 
  /// </summary>
  /// <remarks>
  /// nulavel
  /// </remarks>
  public BreakableBase breakBehavior ;

  /// <summary>
  /// comportamento quebrável por rompimento 
  /// </summary>
  /// <remarks>
  /// nulavel
  /// </remarks>
  public Smashable smashBehavior ;

  /// <summary>
  /// Não bate no chão
  /// </summary>
  /// <remarks>
  /// Pode ser definido no inspector.
  /// </remarks>
  public List<GameObject> ignoredList = new List<GameObject>();
  /// <summary>
  /// ignore para performance
  /// </summary>
  public HashSet<GameObject> _ignoredHash = new HashSet<GameObject>();

  /// <summary>
  /// Rebuilds the hash from the inspector list each time the component is enabled, so edits to
  /// ignoredList only take effect on the next enable.
  /// </summary>
  void OnEnable() {
    _ignoredHash.Clear();
    foreach(GameObject excludedObject in ignoredList) {
      _ignoredHash.Add(excludedObject);
    }
  }

  void OnCollisionEnter2D(Collision2D collision) {
    // Fires only once: the component disables itself before flagging, so later ground hits are
    // ignored until it is enabled again. The flags are consumed in the breakables' Update.
    if(enabled && collision.gameObject.tag == GameTag.GROUND && !_ignoredHash.Contains(collision.gameObject)) {
      this.enabled = false;
      if(null != breakBehavior) {
        breakBehavior.breakNow = true;
      }
      if(null != smashBehavior) {
        smashBehavior.smashNow = true;
      }
    }
  }
}
