using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Permite quebrar com base na aplicação de uma força de impacto aplicada.
/// </summary>
/// <example>
/// Exemplo de uso: <br>
/// Pode ser utilizado em:<br>
/// - Quebrar um anel que mantinha duas partes unidas.<br>
/// - Quebrar um objeto em certa distancia de outro, muito util para cadeias ou objetos presos por joints.<br>
/// - Partículas<br>
/// </example>
public class BreakableByImpact : BreakableBase {
  /// <summary>
  /// resistência do impacto
  /// </summary>
  public float impactResistence;
  
  /// <summary>
  /// Quebrar em quantas vezes? se > 0, desabilita esse comportamento na próxima execuçãoo
  /// </summary>
  public int timesToBreak = 1;

  private int impactToBreakCount = 0;
  
  /// <summary>
  /// Usado para debug, marca o valor máximo do impacto
  /// </summary>
  public float ImpactMaxMeasured;
  

  /// <summary>
  /// limita a força aplicada relativa ao objeto com o qual esse colidiu.
  /// </summary>
  /// <remarks>
  /// 1 == não limita, ela soma com a força com que o outro objeto bateu. <p>
  /// ex: Batendo em um lago de agua. Dependendo do setup, a velocidade de força do objeto batendo 
  /// gerará uma força que será composta pela force do objeto somado com a força da água.  
  /// </remarks>
  public float maxImpactForceOther_Factor = 1f;

  /// <summary>
  /// objeto a se realizar o break
  /// </summary>
  public GameObject dstOtherObject;

  /// <summary>
  /// distancia atual
  /// </summary>
  [HideInInspector]
  public float currentDistance;
  
  /// <summary>
  /// distacia máxima já lida (usado para debug).
  /// </summary>
  public float dstMaxMeasured;

  /// <summary>
  /// velocidade do objeto antes de quebrá-lo.
  /// </summary>
  public float beforeBreakAngularVelocity;
  
  /// <summary>
  /// velocidade de objeto antes de quebrar.
  /// </summary>
  public Vector2 beforeBreakVelocity;

  /// <summary>
  /// lista com os objetos a serem passados a velocidade da quebra
  /// </summary>
  /// <remarks>
  /// Use nos casos que quebrar um objeto em dois, para passar a velocidade de um a outro.
  /// </remarks>
  public List<Rigidbody2D> tranferVelocityTo = new List<Rigidbody2D>();

  /// <summary>
  /// máxima distância com o <see cref="dstOtherObject"/> antes de quebrar-se.
  /// </summary>
  /// <remarks>
  /// Desabilite esse comportamento com '&lt;=0'
  /// </remarks>
  public float dstMaxDistance = 1f;
  
  /// <summary>
  /// posição de referencia.
  /// </summary>
  /// <remarks>
  /// Calculado de acordo com o <see cref="CalcBreakableByDistance"/>
  /// </remarks>
  [HideInInspector]
  public Vector2 initialLocalInOther = new Vector2(0f,0f);

  /// <summary>
  /// fator multiplicado quando o objeto for em uma dada lista.
  /// </summary>
  /// <remarks>
  /// Para penalizar a necessidade da quantidade de impacto necessária para aumentar
  /// levando em consideração o tamanho do objeto obejto que colidiu, 
  /// index pois,normalmente objetos com mais massa passa mais dano.
  /// </remarks>
  public float customMaximizeFactor = 2;

  /// <summary>
  /// lista de objetos a se penalizar pelo customMaximizationFactor.
  /// </summary>
  public List<GameObject> customMaximizeHit = new List<GameObject>();

  /// <summary>
  /// hash otimizado para performance
  /// </summary>
  public HashSet<GameObject> _customMaximizeHit = new HashSet<GameObject>();

  /// <summary>
  /// lista de objetos ignorados na quebra por colisão
  /// </summary>
  /// <remarks>
  /// util quando o objeto é editado pelo editor e os objetos continuam batendo. ex: inserido um plane dentro de um objeto.
  /// </remarks>
  public List<GameObject> ignoredObjects = new List<GameObject>();

  /// <summary>
  /// hash otimizado
  /// </summary>
  public HashSet<GameObject> _ignoredObjectsHash = new HashSet<GameObject>();
  
  /// <summary>
  /// Verifica colisão com os objetos que estão na ignore list e verifica se deve quebrar de acordo com o valor de impacto.
  /// </summary>
  /// <remarks>
  /// Calcula considerando a <see href="https://en.wikipedia.org/wiki/Elastic_collision"> elastica</see> 
  /// tentando chegar no impacto correto.
  /// </remarks>
  /// <param name="collision">Collision.</param>
  void OnCollisionEnter2D(Collision2D collision) {
    // The engine sends collisions to disabled behaviours too; a disabled one waits to be enabled.
    if(!enabled) {
      return;
    }
    // se nenhum objeto está na ignore list, todos os objetos vão colidir.
    // se esse objeto estiver na ignore list, qualquer dano dele será ignorado.
    if(_ignoredObjectsHash.Count > 0 && _ignoredObjectsHash.Contains(collision.gameObject)) {
      // Ignored objects cause no damage at all, and the hit is not counted toward timesToBreak.
      return;
    }
    
    float collisionForceIngameObject = collision.relativeVelocity.magnitude ;
    // Metade da força de uma batida ideal seria a velocidade vezes a massa desse gameObject. 
    //(na verdade depende do material colidindo, porém, estamos ignorando esse detalhe)
    float forceSelf = body2D.mass * (collisionForceIngameObject/2f);
    float forceCol = 0;
    
    Rigidbody2D colBody2D = collision.gameObject.GetComponent<Rigidbody2D>();
    
    if(null == colBody2D) {
      // Static obstacles without a body count as matching this object's own share, which doubles
      // the self impact.
      forceCol = forceSelf ;
    } else {
      forceCol = colBody2D.mass * (collisionForceIngameObject/2f);
      // The other side's share is capped at forceSelf * factor. Example: self 6 and factor 1 caps
      // a heavy hitter at 6. The cap uses forceSelf before the bounciness reduction.
      forceCol = Mathf.Min((forceSelf * maxImpactForceOther_Factor), forceCol);
    }
    
    // achar materialdeste objeto
    PhysicsMaterial2D self_material2D = this.gameObject.GetComponent<Collider2D>().sharedMaterial;
    if(null != self_material2D) {
      // recebe bouncing
      float self_b2d = self_material2D.bounciness;
      // calcula o inverso do bouncing
      float self_b2dInverse = 1 - self_b2d;
      // multiplica pelo inverso do bouncing
      // para levar em consideração a elastica do material.
      forceSelf *= self_b2dInverse;
    }    

    PhysicsMaterial2D col_material2D = collision.collider.sharedMaterial;
    if(null != col_material2D) {
      float col_b2d = col_material2D.bounciness;
      float col_b2dInverse = 1 - col_b2d;
      forceCol *= col_b2dInverse;
    }    
    
    // calcula total da força de impacto
    float totalImpact = forceCol + forceSelf ;

    // se esse objeto estiver na lista de customs, maximiza o impacto.
    // útil para dar mais força em determinado objeto que bate.
    // Exemplo: Necessidade de penalizar ou promover uma iteração
    // mais facilmente.
    if(_customMaximizeHit.Count > 0 && _customMaximizeHit.Contains(collision.gameObject)) {
      // Only whole objects listed in customMaximizeHit are scaled. A child collider's own
      // GameObject does not match.
      totalImpact = totalImpact * customMaximizeFactor;  
    }
    
    if(ImpactMaxMeasured < totalImpact) {
      ImpactMaxMeasured = totalImpact;
    }
          
    if(totalImpact > impactResistence) {
      // Only hits above the resistance count. With timesToBreak 3, it breaks on the third strong
      // hit, and the count resets only in OnEnable.
      if((++impactToBreakCount) >= timesToBreak) {
        BreakNow();
      }
    }
  }

  /// <summary>
  /// Força a quebra imediatamente
  /// </summary>
  public void BreakNowForce() {
    // Bypasses the breakNow flag and breaks in the current call.
    BreakNow();
  }
  
  /// <summary>
  /// Provê a passagem da velocidade existente.
  /// </summary>
  /// <remarks>
  /// Use nos casos que quebrar um objeto em dois. para passar a velocidade de um a outro.
  /// </remarks>
  protected override void BreakNow() {
      // Velocity is passed on once, after the base break; later calls leave the pieces to physics.
      if(flagBroken) {
        return;
      }
      base.BreakNow();
      foreach(Rigidbody2D body2d in tranferVelocityTo) {
        if(null != body2d) {
          // Each target gets half the velocity stored in Update.
          body2d.velocity = (beforeBreakVelocity/2) ;
          // Uses this body's live angular velocity, not the stored value.
          body2d.angularVelocity = body2D.angularVelocity/2;
        }
      }
  }

  /// <summary>
  /// chamado quando o componente habilita. faz o próprio componente ser necessário se desabilitado.
  /// </summary>
  protected override void OnEnable() {
    base.OnEnable();
    ImpactMaxMeasured = 0;
    impactToBreakCount = 0 ;
  }
  
  /// <summary>
  /// inicializa as dependências do componente
  /// </summary>
  protected override void Awake () {
    base.Awake();
    // The base Awake resolves body2D and this validates it. Start throws again if it is missing.
    ValidateExistsBody2D() ;
  }
  
  /// <summary>
  /// Adiciona e valida os objetos de customização
  /// </summary>
  /// <remarks>
  /// se inicial em <see cref="customMaximizeHit"/>.
  /// <seealso cref="customMaximizeFactor"/> 
  /// </remarks>
  protected override void Start () {
    base.Start();
    if(null == body2D) {
      throw new UnityException("Precisa ter um RigidBody2D no GameObject para utilizar o script BreakableByImpact");
    }
    
    foreach(GameObject go in customMaximizeHit) {
      // The hashes are filled in Start, so objects added to the lists later are not seen.
      _customMaximizeHit.Add(go);
    }
    
    foreach(GameObject go in ignoredObjects) {
      _ignoredObjectsHash.Add(go);
    }
    
    CalcBreakableByDistance();
  }
  
  /// <summary>
  /// calcula quebra por distancia do objeto.
  /// </summary>
  public void CalcBreakableByDistance() {
    if(null != dstOtherObject) {
      GameObject other = dstOtherObject;
      if(dstMaxDistance > 0f) {
        // posição deste objeto no espaço local do objeto de referência
        Vector3 position = gameObject.transform.position;
        // Stores this object's offset in the reference object's local space, so later rotation or
        // movement of the reference moves the anchor point with it.
        Vector3 localPosition = other.transform.InverseTransformPoint(position);
        initialLocalInOther = new Vector2(localPosition.x, localPosition.y);
      }
    }
  }
 
  /// <summary>
  /// Calcula a destruição por distancia com o objeto referenciado.
  /// </summary>
  /// <remarks>
  /// calcula a destruição por distancia com o objeto de referencia. <p>
  /// faz o objeto referenciado considerar um translate sempre constante em relação a 
  /// esse objeto considerando rotação e translate do objeto referênciado. 
  /// </remarks>
  protected override void Update () {
    base.Update();
    // Stops sampling once broken, so BreakNow transfers the velocity from the last frame before
    // the break.
    if(tranferVelocityTo.Count  > 0 && !flagBroken) {
      beforeBreakVelocity = body2D.velocity;
      beforeBreakAngularVelocity = body2D.angularVelocity;
    }

    // After breaking, the object destroys itself timeAutoDestroy real seconds after the break, and
    // the distance check no longer runs.
    if(flagBroken && timeAutoDestroy > 0 && (Time.realtimeSinceStartup - onBreakTime) > timeAutoDestroy) {
        Destroy(gameObject);
    } else if(null != dstOtherObject && dstMaxDistance > 0f) {
      Vector3 world = dstOtherObject.transform.TransformPoint(initialLocalInOther);
      // Distance from the anchor point that follows the reference's transform. Example: with the
      // limit at 1 and the anchor 1.2 away, the object breaks.
      Vector2 a = new Vector2(gameObject.transform.position.x - world.x, gameObject.transform.position.y - world.y);
      currentDistance = a.magnitude;
      dstMaxMeasured = Mathf.Max(currentDistance, dstMaxMeasured);
      if( currentDistance > dstMaxDistance){
        BreakNow();
      }
    }
  }
}
