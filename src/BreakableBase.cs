using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// classe base de breakable
/// </summary>
public abstract class BreakableBase : MonoBehaviourPhysic2D {

  /// <summary>
  /// delegate de evento de quebra
  /// </summary>
  public delegate void OnBreakEventHandler();

  /// <summary>
  /// Evento disparado ao quebrar
  /// </summary>
  /// <seealso cref="OnBreakEventHandler"/>
  public event OnBreakEventHandler OnBreak;
  
  /// <summary>
  /// Indica se o objeto esta quebrado
  /// </summary>
  /// <returns><c>true</c> se esta quebrado; senão <c>false</c>.</returns>
  public bool IsBroken{ get { return flagBroken; } }
  
  /// <summary>
  /// som de quebrar
  /// </summary>
  public AudioClip audioBreaking;

  /// <summary>
  /// audio source
  /// </summary>
  protected AudioSource audioSourceBreaking;

  /// <summary>
  /// define um mixer group específico.
  /// </summary>
  /// <remarks>
  /// Nulável
  /// </remarks>
  public AudioMixerGroup audioMixer;
  
  /// <summary>
  /// prioridade do audio
  /// </summary>
  public int audioPriority = 150;
  
  /// <summary>
  /// raio mínimo de audição
  /// </summary>
  public float audioRangeMin = 5;
  
  /// <summary>
  /// rario máximo de audição
  /// </summary>
  public float audioRangeMax = 10;
  
  /// <summary>
  /// tempo para autodestruir, depois de passado o delay
  /// </summary>
  public float timeAutoDestroy;

  /// <summary>
  /// behaviors para desabitilar ao quebrar
  /// </summary>
  public List<Behaviour> disableOnBreak = new List<Behaviour>() ;
  
  /// <summary>
  /// behaviors para habilitar ao quebrar 
  /// </summary>
  public List<Behaviour> enableOnBreak = new List<Behaviour>() ;
  
  /// <summary>
  /// GameObjects para desabilitar ao quebrar
  /// </summary>
  public List<GameObject> disableOnBreak_Objects = new List<GameObject>();
  
  /// <summary>
  /// GameObjects para habilitar ao quebrar
  /// </summary>
  public List<GameObject> enableOnBreak_Objects = new List<GameObject>();

  /// <summary>
  /// quebre agora! forçar a quebra!
  /// </summary>
  public bool breakNow;

  /// <summary>
  /// lista de actions extras a serem executadas
  /// </summary>
  /// <remarks>
  /// Normalmente são usadas para aplicar objetos/efeitos na cena após a quebra
  /// </remarks>
  public List<ActionGeneric> actions = new List<ActionGeneric>();

  /// <summary>
  /// Lista de objetos que serão notificados do evento OnBreak 
  /// </summary>
  public List<IOnBreakListener> onBreakListeners = new List<IOnBreakListener>();

  /// <summary>
  /// tempo da quebra
  /// </summary>
  protected float onBreakTime ;

  /// <summary>
  /// controle de chamada único do método privado BreakNow
  /// </summary>
  protected bool flagBroken = false;
  
  /// <summary>
  /// chamado quando o componente habilita. faz o próprio componente ser necessário se desabilitado.
  /// </summary>
  protected virtual void OnEnable() {
    // Re-enabling resets the broken state, so the object can break again.
    flagBroken = false;
    onBreakTime = 0;
  }
  
  /// <summary>
  /// inicializa as dependências do componente
  /// </summary>
  protected virtual void Start () {
    // The AudioSource is created once and only when a clip is set, so without a clip
    // PlayBreakingSound does nothing.
    if(null != audioBreaking && audioSourceBreaking == null) {
      audioSourceBreaking = gameObject.AddComponent<AudioSource> ();
      audioSourceBreaking.clip = audioBreaking ; 
      audioSourceBreaking.playOnAwake = false ;
      audioSourceBreaking.priority = audioPriority ;
      audioSourceBreaking.minDistance = audioRangeMin ;
      audioSourceBreaking.maxDistance = audioRangeMax ;
      audioSourceBreaking.loop = false ;
      audioSourceBreaking.volume = 1f;
      audioSourceBreaking.panStereo = 0f;
      // Fully 3D sound, so the min and max ranges control how it fades with distance.
      audioSourceBreaking.spatialBlend = 1f;
      if(null != audioMixer) {
        audioSourceBreaking.outputAudioMixerGroup = audioMixer;
      } else {
        // Falls back to the shared effects group. This is null if no AudioMixerGroups has run
        // Awake, and the source then plays unrouted.
        audioSourceBreaking.outputAudioMixerGroup = AudioMixerGroups.MixerGroup_Effects;
      }
    }
  }
  
  /// <summary>
  /// se acabar seu processamento que inclui BreakNow pode chamar o base.Update()
  /// </summary>
  protected virtual void Update () {
    // The flag is cleared before breaking, so a set flag triggers at most one call. Subclasses
    // call base.Update first so that a requested break is applied before their own checks.
    if(breakNow) {
      breakNow = false;
      BreakNow();
    }
  }
  
  /// <summary>
  /// Ponto de entrada para processamento ao romper.
  /// </summary>
  protected virtual void BreakNow() {
    // The flag makes everything after it run once per enable; repeated triggers from subclasses
    // are ignored.
    if(!flagBroken) {
      flagBroken = true;
      onBreakTime = Time.realtimeSinceStartup;
      // Order: disable, then enable, then actions, listeners, sound and finally the event, so
      // actions see the new enabled state.
      DisableBehaviorsOnBreak();
      EnableBehaviorsOnBreak();   
      ExecuteActions();
      NotifyListeners();
      PlayBreakingSound();    
      if (OnBreak != null) {
        OnBreak();
      }
    }
  }

  /// <summary>
  /// Notifica os listeners do evento de break
  /// </summary>
  private void NotifyListeners() {
    foreach(IOnBreakListener listener in onBreakListeners) {
      listener.OnBreak(this.gameObject);
    }
  }

  /// <summary>
  /// desabilitar behaviors quando quebrar
  /// </summary>
  private void DisableBehaviorsOnBreak() {
    // A null Behaviour in disableOnBreak throws. The whole block is logged, so later entries,
    // including the GameObject list, are skipped.
    try {
      foreach(Behaviour toDisable in disableOnBreak) {
        toDisable.enabled = false;
      }
      foreach(GameObject toDisable in disableOnBreak_Objects) {
        if(null != toDisable) {
          toDisable.SetActive(false);
        }
      }
    } catch (Exception ex) {
      Debug.LogError(ex.Message);
      Debug.LogError("Na classe BreakableBase do objeto ["+gameObject.name+"]");
    }
  }

  /// <summary>
  /// habilitar behavior quando quebrar
  /// </summary>
  private void EnableBehaviorsOnBreak() {
    foreach(Behaviour toEnable in enableOnBreak) {
      // Unlike the disable step, null entries here and in actions or listeners are not caught, and
      // an exception stops the rest of the break sequence.
      toEnable.enabled = true;
    }
    foreach(GameObject toEnable in enableOnBreak_Objects) {
      if(null != toEnable) {
        toEnable.SetActive(true);
      }
    }
  }

  /// <summary>
  /// executa a lista de ações após a quebra
  /// </summary>
  private void ExecuteActions() {
    foreach(ActionGeneric action in actions) {
      action.Execute();
    }
  }

  /// <summary>
  /// toca o audio quebrando
  /// </summary>
  private void PlayBreakingSound() {
    // The sound does not restart if it is already playing.
    if(null != audioSourceBreaking && !audioSourceBreaking.isPlaying) {
      audioSourceBreaking.Play();
    }
  }
}
