/*
 * Keeps one ad bootstrap object across scenes. On Start it prepares every banner and interstitial
 * component listed in the inspector. Awake counts instances in a static counter and destroys the
 * game object of any later duplicate. Start builds one AdRequest and passes that same object to
 * each component's Initialize and then Load. The order matters: each component's initial state
 * ignores Load until Initialize has moved it on. An exception anywhere in the loops is written to
 * the tracer and skips the components after it.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Inicializa o AdMob
/// 
/// Necessita de um behavior para exibir Banner, e um para INterstitial
/// </summary>
public class GoogleAdMobInitializer : MonoBehaviour
{
    [Tooltip("Behavior que centraliza a exibicao do Banner")]
    public List<GoogleBannerAd> Banners = new List<GoogleBannerAd>();

    [Tooltip("Behavior que centraliza a exibicao do Interstitial")]
    public List<GoogleInterstitialAd> Interstitials = new List<GoogleInterstitialAd>();

    private static int instanceCount = 0;

    private static GoogleAdMobInitializer instance = null;

    /// <summary>
    /// Builds a request with a fixed birthday that is tagged for child-directed treatment.
    /// GoogleBannerAd keeps this same object and reuses it for later reloads.
    /// </summary>
    public static AdRequest CreateRequestObject()
    {
        AdRequest request = null;

        request = new AdRequest.Builder()

            .SetBirthday(new DateTime(2005, 1, 1))
            .TagForChildDirectedTreatment(true)
            .Build();

        return request;
    }

    // Singletong
    private void Awake()
    {
        instanceCount++;

        if (instance == null)
        {
            GameData.Tracer.Write("GoogleAdMobInitializer.Awake() - Primeira instancia");

            instance = this;

            if (ADGlobal.IsEnabled)
            {
                // Kept across scene loads only when ads are enabled; otherwise it is destroyed
                // with its scene, and OnDestroy lowers instanceCount again.
                DontDestroyOnLoad(this.gameObject);
            }
        }
        else
        {
            GameData.Tracer.Write("GoogleAdMobInitializer.Awake() - Destruindo instancia duplicada");
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        try
        {
            if (ADGlobal.IsEnabled)
            {
                GameData.Tracer.Write("GoogleAdMobInitializer.Start()");

                AdRequest request = CreateRequestObject();

                // Para cada Banner
                foreach (var banner in this.Banners)
                {
                    banner.Initialize();
                    banner.Load(request);
                }

                // Para cada Interstitial
                foreach (var interstitial in this.Interstitials)
                {
                    interstitial.Initialize();
                    interstitial.Load(request);
                }
            }
        }
        catch (Exception ex)
        {
            GameData.Tracer.Write("ERRO: " + ex.Message);
        }
    }

    private void OnDestroy()
    {
        // The counter includes destroyed duplicates, so it reaches zero only when no instance is
        // left.
        instanceCount--;
        GameData.Tracer.Write("GoogleAdMobInitializer.OnDestroy()");

        if (instanceCount == 0)
        {
            GameData.Tracer.Write("GoogleAdMobInitializer.OnDestroy() - Finalizando");
        }
    }

    private void OnApplicationQuit()
    {
        GameData.Tracer.Write("GoogleAdMobInitializer.OnApplicationQuit()");
    }
}
