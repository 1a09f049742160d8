using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Breaks after the relative angular velocity exceeds maxAngularVelocity more than
/// maxCountResistence times, counted only while the bend exceeds minAngularVariation.
/// </summary>
public class BreakableByAngularVelocity : BreakableBase
{
  /// <summary>
  /// objeto do outro lado da quebra.
  /// </summary>
  public GameObject otherBody;

  /// <summary>
  /// outro objeto de referencia.
  /// </summary>
  /// <remarks>
  /// Usado internamente inicializado pelo <see cref="otherBody"/>
  /// </remarks>
  protected Rigidbody2D otherBody2D;

  /// <summary>
  /// velocidade angular máxima que pode ser aplicada antes de quebrar.
  /// </summary>
  public float maxAngularVelocity;

  /// <summary>
  /// resistência da variação de velocidade angular
  /// </summary>
  /// <remarks>
  /// Se colcoado 0 faz quebrar na primeira ocorrência. 
  /// </remarks>
  public int maxCountResistence = 2;

  /// <summary>
  /// contagem atual de excessos da velocidade angular máxima
  /// </summary>
  private int currentCountResistence;

  /// <summary>
  /// ângulo atual do outro objeto
  /// </summary>
  public float otherCurrentAngle;
  
  /// <summary>
  /// ângulo atual deste objeto
  /// </summary>
  public float thisCurrentAngle;

  /// <summary>
  /// ângulo máximo já medido
  /// </summary>
  public float maxAngularVelocityMeasured;

  /// <summary>
  /// velocidade angular relativa atual (diff de velocidade angular atual)
  /// </summary>
  public float relativeAngularVelocity;

  /// <summary>
  /// varição de ângulo atual entre os objetos
  /// </summary>
  public float currentAngularVariation ;

  /// <summary>
  /// diferença inicial de angulo entre os objetos
  /// </summary>
  public float initialAngleDiff;

  /// <summary>
  /// variação angular mnínma para ser considerado na quebra
  /// </summary>
  public float minAngularVariation = 10;

  /// <summary>
  /// inicializa as dependências do componente
  /// </summary>
  protected override void Awake () {
    base.Awake();
    // body2D comes from the base class and is used in Update, so it is validated here.
    ValidateExistsBody2D();
  }
  
  /// <summary>
  /// chamado quando o componente habilita. faz o próprio componente ser necessário se desabilitado.
  /// </summary>
  protected override void OnEnable() {
    base.OnEnable();
    // The excess count restarts on every enable, together with the broken flag.
    currentCountResistence = 0;
  }
  
  /// <summary>
  /// inicializa as dependências do componente
  /// </summary>
  protected override void Start () {
    base.Start();
    if(null == otherBody) {
      throw new UnityException("BreakableByAngle precisa do [otherbody]");
    }
    otherBody2D = otherBody.GetComponent<Rigidbody2D>();
    if(null == otherBody2D) {
      throw new UnityException("BreakableByAngle precisa do [otherbody] com um RigidBody2D");
    }
    // The starting bend is subtracted later, so only the change in bend counts.
    initialAngleDiff = otherBody.transform.eulerAngles.z - this.gameObject.transform.eulerAngles.z;
  }
  
  /// <summary>
  /// Calcula rompimento de quebra pela velocidade angular.
  /// </summary>
  protected override void Update () {
    base.Update();
    
    if(!flagBroken) {
      otherCurrentAngle = otherBody.transform.eulerAngles.z;
      thisCurrentAngle = this.gameObject.transform.eulerAngles.z;

      currentAngularVariation = Mathf.Abs(otherCurrentAngle - thisCurrentAngle - initialAngleDiff);

      if(currentAngularVariation > 180f) {
        // Wraps into 0..180. Example: a difference of 350 becomes 10.
        currentAngularVariation = 360f - currentAngularVariation;
      }

      if(currentAngularVariation > minAngularVariation) {
        // This is signed: only this body turning faster counter-clockwise than the other counts.
        // The opposite direction never breaks.
        relativeAngularVelocity = body2D.angularVelocity - otherBody2D.angularVelocity;
        maxAngularVelocityMeasured = Mathf.Max(maxAngularVelocityMeasured, relativeAngularVelocity);
        // diferencial de velocidade angular forte
        if(relativeAngularVelocity > maxAngularVelocity) {
          // aumenta contador de excesso
          if((++currentCountResistence) > maxCountResistence) {
            BreakNow();
          }
        }
      }
    }
  }
}
