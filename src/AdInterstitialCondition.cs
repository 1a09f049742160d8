using System;
using UnityEngine;

/// <summary>
/// Faz um controle de quantas vezes o Interstitial foi exibido, para controlar a frequencia de exibicao de acordo com o valor
/// configurado em "Skip Times" Ex.: Se for configurado como 4, a cada 4 execuções do Check, 1 irá retornar True
/// </summary>
public class AdInterstitialCondition : ICondition
{
    public string Comentario = "Controla a frequencia com que o AD Interstitial é exibido";

    [Tooltip("Quantas vezes o AD nao será exibido para que seja exibido 1 vez")]
    public int skipTimes = 4;

    private static int countInterstitial = 0;

    protected override bool _Check()
    {
        // When ads are disabled, the counter is not advanced at all.
        if (ADGlobal.IsEnabled == false)
        {
            return false;
        }

        // The counter is static, so every instance of this condition shares one count. With
        // skipTimes 4, checks 1 to 4 return false and the fifth returns true, then the count
        // restarts at zero.
        if (++AdInterstitialCondition.countInterstitial > this.skipTimes)
        {
            GameData.Tracer.Write(String.Format("AdInterstitialCondition - Verificacao({0}). Resultado: True", countInterstitial));
            AdInterstitialCondition.countInterstitial = 0;
            return true;
        }
        else
        {
            GameData.Tracer.Write(String.Format("AdInterstitialCondition - Verificacao({0}). Resultado: False", countInterstitial));
            return false;
        }
    }
}
