/*
 * Toggles master audio between full and silent on each filtered touch, applies the value to the
 * AudioListener, and shows the disable symbol while muted.
 */
using UnityEngine;

/// <summary>
/// Botao para apenas habilitar/desabilitar som
/// </summary>
public class AudioButton : TouchablePhaseFiltered
{
    public GameObject disableSymbol;


    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // verificar se o visual ta ok
        if (null == disableSymbol)
        {
            // Refresh and touch both dereference disableSymbol, so a missing reference is reported
            // here on enable.
            throw new UnityException("AudioButton precisa do [disableSymbol]");
        }

        this.RefreshVisualButton();
    }

    private void RefreshVisualButton()
    {
        bool audioOn = GameData.PlayerOptions.volume.Master > 0;
        this.disableSymbol.SetActive(!audioOn);
    }

    public override void TouchingFiltered(TouchInfo touch)
    {
        // audioOn is the new state: a Master of 0.5 gives false and sets 0, while a Master of 0
        // gives true and sets 1.
        bool audioOn = !(GameData.PlayerOptions.volume.Master > 0);
        GameData.PlayerOptions.volume.Master = audioOn ? 1f : 0f;

        AudioListener.volume = GameData.PlayerOptions.volume.Master;

        this.disableSymbol.SetActive(!audioOn);
    }
}
