/*
 * Subscribes empty handlers to four events in Awake and removes them in OnDestroy. The obsolete
 * attribute is set as an error, so any code reference to this type fails to compile.
 */
using UnityEngine;

[System.Obsolete("A ativacao do banner agora é feita por mensagens. Remover este behavior", true)]
public class BannerCondicional_Top : MonoBehaviour
{
    public string Comentario = string.Empty;
    public string LEIAME = "Exibido somente durante a observaçao da cena";

    private void Awake()
    {
        GameEvents.instance.OnPause += OnPause;
        GameEvents.instance.OnReadyToEnableControls += OnReadyToEnableControls;
        GameEvents.instance.OnStartPlay += OnStartPlay;
        PresentationEvents.OnAdEnable += OnAdMobEnable;
    }

    /// <summary>
    /// Removes the same four handlers Awake added, so GameEvents.instance and PresentationEvents
    /// stop holding delegates to this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        GameEvents.instance.OnPause -= OnPause;
        GameEvents.instance.OnReadyToEnableControls -= OnReadyToEnableControls;
        GameEvents.instance.OnStartPlay -= OnStartPlay;
        PresentationEvents.OnAdEnable -= OnAdMobEnable;
    }

    private void OnAdMobEnable(bool visible)
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void DisableBanner()
    {
    }

    #region Banner hide logic

    private void OnPause()
    {
    }

    private void OnReadyToEnableControls()
    {
    }

    private void OnStartPlay()
    {
    }
    #endregion
}
