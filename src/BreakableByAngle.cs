using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Breaks when the rotation difference from otherBody exceeds angleResistence. angleMaxMeasured
/// records the peak.
/// </summary>
public class BreakableByAngle : BreakableBase
{
  /// <summary>
  /// ângulo a ser quebrado.
  /// </summary>
  public float angleResistence;

  /// <summary>
  /// gameObject com objeto post a ter o ângulo medido.
  /// </summary>
  public GameObject otherBody;

  /// <summary>
  /// ângulo máximo já medido
  /// </summary>
  public float angleMaxMeasured;

  /// <summary>
  /// ângulo atual medido
  /// </summary>
  public float angleCurrentMeasured;

  private float angleIni_this;
  
  private float angleIni_other;
  
  protected override void Start() {
    base.Start();
    // The initial values are never read afterwards. Start throws if otherBody is null, while
    // Update allows it.
    angleIni_this = this.gameObject.transform.rotation.z;
    angleIni_other = otherBody.transform.rotation.z;
  }

  protected override void Update() {
    base.Update();
    if(null == otherBody) {
      return;
    }
    // medição em módulo porque não quer fazer a lógica inversa (graus, de 0 a 180).
    angleCurrentMeasured = Mathf.Abs(otherBody.transform.eulerAngles.z - this.gameObject.transform.eulerAngles.z);
    if(angleCurrentMeasured > 180f) {
      angleCurrentMeasured = 360f - angleCurrentMeasured;
    }
    if(angleCurrentMeasured  > angleMaxMeasured) {
      angleMaxMeasured = angleCurrentMeasured;
    }
    if(angleCurrentMeasured > angleResistence) {
      BreakNow();
    }
  }
}
