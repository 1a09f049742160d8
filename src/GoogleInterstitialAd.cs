/*
 * Shows one AdMob interstitial when GameMessaging delivers messageToShow, with a state object
 * deciding what each call does. Initialize creates the InterstitialAd and attaches its events, and
 * Load stores the request and starts loading. The ad's own loaded, opening and closed events move
 * the state on. Show reaches the SDK only after OnAdLoaded has arrived; earlier calls are traced
 * and dropped, not queued. After the ad closes, the old instance is torn down, and a fresh one is
 * created and loaded with the stored request.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// Exibe um Interstitial
/// </summary>
public class GoogleInterstitialAd : MonoBehaviour
{
    #region State

    /// <summary>
    /// Moves Initial → Initialized → Loading → Loaded → Visible; a closed ad is destroyed and a new
    /// one goes the same way back to Loading.
    /// </summary>
    protected State _state = null;

    #endregion

    [Tooltip("ID do Interstitial estabelecido no AdMob")]
    public string adUnitId_Interstitial = "ca-app-pub-0000000000000000/0000000001";

    /// <summary>
    /// Replaced after each close. It is null between State_Visible.Destroy and the next
    /// State_Initial.Initialize.
    /// </summary>
    protected InterstitialAd interstitial = null;

    /// <summary>
    /// State_Loading reads the request from here, not from a Load argument, so it must be set
    /// before that state is entered.
    /// </summary>
    protected AdRequest _requestObject;

    [Tooltip("Codigo da mensagem que se recebida atraves da classe GameMessaging irá exibir o Ad")]
    public string messageToShow = "ads_show_interstitial";

    public string lastMsgReceived = string.Empty;

    private void Awake()
    {
        // With ads disabled every state call is only traced, and Show also checks ADGlobal before
        // delegating.
        if (ADGlobal.IsEnabled)
        {
            this._state = new State_Initial(this);
        }
        else
        {
            this._state = new State_AD_Disabled(this);
        }

        GameMessaging.OnMessage += OnMessage;
    }

    private void OnDestroy()
    {
        GameMessaging.OnMessage -= OnMessage;
    }

    public void Initialize()
    {
        this._state.Initialize();
    }

    public void Load(AdRequest requestObject)
    {
        // Assigned before the state call because State_Initialized.Load enters State_Loading,
        // whose constructor reads this field at once.
        this._requestObject = requestObject;
        this._state.Load(requestObject);
    }

    public void OnAdLoaded(object sender, EventArgs e)
    {
        GameData.Tracer.Write(this.gameObject.name + ".OnAdLoaded()");

        this._state.OnAdLoaded(sender, e);
    }

    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        GameData.Tracer.Write(this.gameObject.name + ".OnAdFailedToLoad() : " + e.Message);

        this._state.OnAdFailedToLoad(sender, e);
    }

    private void OnAdClosed(object sender, EventArgs e)
    {
        GameData.Tracer.Write(this.gameObject.name + ".OnAdClosed()");

        this._state.OnAdClosed(sender, e);
    }

    private void OnAdLeavingApplication(object sender, EventArgs e)
    {
        GameData.Tracer.Write(this.gameObject.name + ".OnAdLeavingApplication()");

        this._state.OnAdLeavingApplication(sender, e);
    }

    private void OnAdOpening(object sender, EventArgs e)
    {
        GameData.Tracer.Write(this.gameObject.name + ".OnAdOpening()");

        this._state.OnAdOpening(sender, e);
    }

    /// <summary>
    /// Unlike GoogleBannerAd.Show, no initialize-and-load step runs first; in any state other than
    /// State_Loaded the call is only traced.
    /// </summary>
    public void Show()
    {
        if (ADGlobal.IsEnabled)
        {
            this._state.Show();
        }
    }

    #region Mensagens

    private void OnMessage(string message)
    {
        if (message == this.messageToShow)
        {
            GameData.Tracer.Write(this.gameObject.name + " received the message:" + message);
            lastMsgReceived = message;
            Show();
        }
    }

    #endregion

    #region States

    /// <summary>
    /// Base state. All calls are traced and ignored except OnAdFailedToLoad, which moves to
    /// State_Initialized from whichever state received the failure. The InterstitialAd is kept, and
    /// a later Load there requests again.
    /// </summary>
    protected abstract class State
    {
        protected GoogleInterstitialAd _context;

        public State(GoogleInterstitialAd context)
        {
            this._context = context;
        }

        public virtual void Initialize()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Initialize() Ignored");
        }

        public virtual void Load(AdRequest request)
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Load() Ignored");
        }

        public virtual void OnAdLoaded(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleInterstitialAd.OnAdLoaded() Ignored");
        }

        public virtual void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            this._context._state = new State_Initialized(this._context);
        }

        public virtual void OnAdClosed(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleInterstitialAd.OnAdClosed() Ignored");
        }

        public virtual void OnAdLeavingApplication(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleInterstitialAd.OnAdLeavingApplication() Ignored");
        }

        public virtual void OnAdOpening(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleInterstitialAd.OnAdOpening() Ignored");
        }

        public virtual void Show()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Show() Ignored");
        }

        /// <summary>
        /// Only State_Visible overrides this; it is called from that state's OnAdClosed.
        /// </summary>
        public virtual void Destroy()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Destroy() Ignored");
        }
    }

    protected class State_AD_Disabled : State
    {
        public State_AD_Disabled(GoogleInterstitialAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Disabled");
        }
    }

    protected class State_Initial : State
    {
        public State_Initial(GoogleInterstitialAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Initial");
        }

        /// <summary>
        /// Stays Initial if creation or wiring throws. In that case the Load that
        /// State_Visible.OnAdClosed issues next is ignored, because Initial does not override Load.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // Cria um Interstitial
                this._context.interstitial = new InterstitialAd(this._context.adUnitId_Interstitial);

                // Callbacks para os eventos
                this._context.interstitial.OnAdLoaded += _context.OnAdLoaded;
                this._context.interstitial.OnAdFailedToLoad += _context.OnAdFailedToLoad;
                this._context.interstitial.OnAdClosed += _context.OnAdClosed;
                this._context.interstitial.OnAdLeavingApplication += _context.OnAdLeavingApplication;
                this._context.interstitial.OnAdOpening += _context.OnAdOpening;

                this._context._state = new State_Initialized(this._context);
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Initialize() - ERRO:" + ex.Message);
            }
        }
    }

    protected class State_Initialized : State
    {
        public State_Initialized(GoogleInterstitialAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Initialized");
        }

        /// <summary>
        /// The request argument is not used. The try only guards State_Loading's constructor, which
        /// calls LoadAd, so if that throws the state stays Initialized.
        /// </summary>
        public override void Load(AdRequest request)
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Load()");

            try
            {
                this._context._state = new State_Loading(this._context);
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Load(request) ERRO: " + ex.Message);
            }
        }
    }

    protected class State_Loading : State
    {
        public State_Loading(GoogleInterstitialAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Loading");

            // Entering this state always issues a request; the call throws if interstitial is
            // null.
            this._context.interstitial.LoadAd(_context._requestObject);
        }

        /// <summary>
        /// Only this state acts on OnAdLoaded; a loaded event arriving in any other state is only
        /// traced.
        /// </summary>
        public override void OnAdLoaded(object sender, EventArgs e)
        {
            this._context._state = new State_Loaded(this._context);
        }
    }

    protected class State_Loaded : State
    {
        public State_Loaded(GoogleInterstitialAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Loaded");
        }

        /// <summary>
        /// Stays Loaded after calling Show, because the move to State_Visible waits for the SDK's
        /// OnAdOpening. A second show message before that event calls interstitial.Show again.
        /// </summary>
        public override void Show()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Show() - Inicio");

            try
            {
                GameData.Tracer.Write(this._context.gameObject.name + " interstitial.Show()...");
                this._context.interstitial.Show();
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Show() - ERRO:" + ex.Message);
            }
        }

        public override void OnAdOpening(object sender, EventArgs e)
        {
            this._context._state = new State_Visible(this._context);
        }
    }

    protected class State_Visible : State
    {
        public State_Visible(GoogleInterstitialAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Loaded Visible");
        }

        /// <summary>
        /// Destroy sets the state to State_Initial, so the next two calls go through
        /// _context._state. They reach the new Initial state, then the Initialized state it
        /// creates, and end in State_Loading. With ads disabled, the closed ad is kept and the
        /// state stays visible.
        /// </summary>
        public override void OnAdClosed(object sender, EventArgs e)
        {
            if (ADGlobal.IsEnabled)
            {
                // Recria o Interstitial e volta ao estado de carregamento, pra que o AD seja carregado novamente
                this.Destroy();
                this._context._state.Initialize();
                this._context._state.Load(this._context._requestObject);
            }
        }


        /// <summary>
        /// Removes the handlers before destroying the ad, so the old instance no longer calls into
        /// this component. If anything here throws, the state stays State_Visible, and the
        /// Initialize and Load that follow in OnAdClosed are only traced.
        /// </summary>
        public override void Destroy()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Hide() - Inicio");

            try
            {
                // Destroi a instancia do Interstitial, já que o mesmo nao pode ser exibido mais de 1 vez.
                this._context.interstitial.OnAdLoaded -= _context.OnAdLoaded;
                this._context.interstitial.OnAdFailedToLoad -= _context.OnAdFailedToLoad;
                this._context.interstitial.OnAdClosed -= _context.OnAdClosed;
                this._context.interstitial.OnAdLeavingApplication -= _context.OnAdLeavingApplication;
                this._context.interstitial.OnAdOpening -= _context.OnAdOpening;

                this._context.interstitial.Destroy();
                this._context.interstitial = null;

                GameData.Tracer.Write(this._context.gameObject.name + ".Hide() - Hide OK");

                // Volta ao estado inicial, pra marcar o AD pra ser carregado novamente, já que cada instancia de InterstitialAd pode ser exibida apenas 1 vez
                this._context._state = new State_Initial(this._context);
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Hide() - ERRO:" + ex.Message);
            }
        }
    }
    #endregion
}
