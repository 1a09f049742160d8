// Produtor do Banner se baseia no valor de onPauseCount como Interpretor. Se onPauseCount > maxTimesInvisible, exibe o Banner e reseta o Contador

using UnityEngine;

/// <summary>
/// Ativado o banner durante a pausa do jogo
/// </summary>
public class BannerOnPause : MonoBehaviour
{
    public string Comentario = "Exibe o banner bottom durante a pausa do jogo";
    /// <summary>
    /// Counts pauses since the banner was last shown. With maxTimesInvisible 2, the first two
    /// pauses leave it at 1 and 2; the third makes 3 &gt; 2, resets it to 0 and may show the
    /// banner.
    /// </summary>
    private int onPauseCount = 0;

    [Tooltip("Quantas vezes ao entrar em Pause não exibirá o banner")]
    public int maxTimesInvisible = 2;

    [Tooltip("Mensagem que será enviada para exibir o Banner")]
    public string sendThisMessageToShow = "ads_show_smallbanner";

    [Tooltip("Mensagem que será enviada para ocultar o Banner")]
    public string sendThisMessageToHide = "ads_hide_smallbanner";

    [Tooltip("Condicao(optional) a ser validada antes de exibir o banner. Ex.: Pode ser uma Condicao de Level Concluido")]
    public ICondition optionalCondition = null;

    /// <summary>
    /// Subscribes in Awake and unsubscribes in OnDestroy, so the handlers stay attached while the
    /// object is disabled.
    /// </summary>
    private void Awake()
    {
        GameEvents.instance.OnPause += OnPause;
        GameEvents.instance.OnResume += OnResume;
        GameEvents.instance.OnBeforeTryAgain += OnBeforeTryAgain;
    }

    private void OnDestroy()
    {
        GameEvents.instance.OnPause -= OnPause;
        GameEvents.instance.OnResume -= OnResume;
        GameEvents.instance.OnBeforeTryAgain -= OnBeforeTryAgain;
    }

    #region Show On Pause

    private void OnPause()
    {
        if (ADGlobal.IsEnabled)
        {
            // Counts only while ads are enabled. The counter resets as soon as the threshold is
            // passed, even when optionalCondition then returns false, so a failed check starts a
            // whole new cycle of pauses.
            if (++onPauseCount > maxTimesInvisible)
            {
                onPauseCount = 0;

                if (optionalCondition == null || optionalCondition.Check())
                {
                    GameMessaging.Send(this.sendThisMessageToShow);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Sends the hide message on every resume, whether or not the show message went out for this
    /// pause.
    /// </summary>
    private void OnResume()
    {
        GameMessaging.Send(this.sendThisMessageToHide);
    }

    /// <summary>
    /// Hides the banner before a retry as well, since a retry may not pass through OnResume.
    /// </summary>
    private void OnBeforeTryAgain()
    {
        GameMessaging.Send(this.sendThisMessageToHide);
    }
}
