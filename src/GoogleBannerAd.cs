/*
 * Shows and hides one AdMob banner in response to GameMessaging strings, passing each call to a
 * swappable state object. Awake picks the starting state from ADGlobal. Initialize creates the
 * BannerView and wires its events. Load requests an ad and moves straight to the loaded-invisible
 * state, and Show and Hide toggle between invisible and visible. Each state writes its successor
 * into the shared _state field; calls a state does not override are only traced, except Hide and
 * OnAdFailedToLoad. When useOwnReloadLogic is set, Hide can also trigger a timed reload.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// Nova implementacao do Banner. Permite isolar as logicas de visibilidade
/// </summary>
public class GoogleBannerAd : MonoBehaviour
{
    /// <summary>
    /// State_Initial casts this to AdMob's AdPosition by its underlying integer, so the member
    /// order here must line up with that enum's values.
    /// </summary>
    public enum CopiedAdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    #region State

    /// <summary>
    /// States replace this field themselves, so after a call the state held here may not be the one
    /// that handled the call.
    /// </summary>
    protected State _state = null;

    #endregion

    [Tooltip("ID do banner estabelecido no AdMob")]
    public string adUnitId_Banner = "ca-app-pub-0000000000000000/0000000000";

    [Tooltip("Em que posicao será exibido")]
    public CopiedAdPosition Position = CopiedAdPosition.Bottom;

    /// <summary>
    /// Created by State_Initial.Initialize. It stays null while ads are disabled or if creation
    /// threw, which is why the base Hide checks it.
    /// </summary>
    protected BannerView bannerView = null;

    /// <summary>
    /// Stored by Load so Reload and AlwaysTryLoadLogic can request again. It is null until Load
    /// runs, and AlwaysTryLoadLogic then skips loading.
    /// </summary>
    private AdRequest _requestObject;

    [Tooltip("Codigo da mensagem que se recebida atraves da classe GameMessaging irá exibir o Small Banner")]
    public string messageToShow = "ads_show_smallbanner";

    [Tooltip("Codigo da mensagem que se recebida atraves da classe GameMessaging irá ocultar o Small Banner")]
    public string messageToHide = "ads_hide_smallbanner";

    public string lastMsgReceived = string.Empty;

    [Tooltip("Ativado faz behavior de tempo em tempo recarregar o banner. Se o AdMob já tem um refresh altomatico, deixar FALSE esta flag")]
    public bool useOwnReloadLogic = false;

    [Tooltip("Intervalo entre os Requests ao servidor do AdMob para atualizar o banner")]
    public float IntervalBetweenLoads = 180f;

    /// <summary>
    /// Real time of the last Load or Reload. A value of 0 means no request yet, and
    /// IsTimeToRequestNewBanner treats that as due.
    /// </summary>
    [HideInInspector]
    private float lastTimeRequestBanner = 0f;

    /// <summary>
    /// With ads disabled, the disabled state ignores every call. Hide reaches the base null check
    /// and does nothing because no view was created.
    /// </summary>
    private void Awake()
    {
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
        GameData.Tracer.Write(this.gameObject.name + ".Load()");

        this._requestObject = requestObject;
        // Stamped before the state call, so the reload timer restarts even when the current state
        // ignores the load.
        this.lastTimeRequestBanner = Time.realtimeSinceStartup;

        this._state.Load(requestObject);
    }

    public void Reload()
    {
        GameData.Tracer.Write(this.gameObject.name + ".Reload()");

        // Uses the request stored by Load; if Load never ran, the state receives null.
        this.lastTimeRequestBanner = Time.realtimeSinceStartup;

        this._state.ReLoad(this._requestObject);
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
    /// Tenta corrigir a possibilidade de algum lance de excecao nao ter sido tratado, e o state impactado, ficando entao sem conseguir exibir Ads
    /// novamente
    /// </summary>
    private void AlwaysTryLoadLogic()
    {
        // After a successful Initialize the state is Initialized, so the Load below moves it to
        // loaded-invisible. In the loaded states both calls are only traced, so a working banner
        // is not recreated. After a load failure the state is Initialized, and this issues a new
        // LoadAd on the next Show.
        this._state.Initialize();

        if (this._requestObject != null)
        {
            this._state.Load(this._requestObject);
        }
    }

    public void Show()
    {
        if (ADGlobal.IsEnabled)
        {
            this.AlwaysTryLoadLogic();

            // Only loaded-invisible acts on Show; in the visible state a repeated show message is
            // only traced.
            this._state.Show();
        }
    }

    public void Hide()
    {
        // Unlike Show, this runs even when ads are disabled.
        this._state.Hide();

        // Checked after the state's Hide, so a visible banner has already moved to
        // loaded-invisible; Reload then reaches that state's ReLoad, which loads and hides again.
        if (IsTimeToRequestNewBanner())
        {
            Reload();
        }
    }

    // Verifica se esta na hora de fazer o request por um banner
    public bool IsTimeToRequestNewBanner()
    {
        if (this.useOwnReloadLogic)
        {
            // Example: with IntervalBetweenLoads 180 and the last request at 10 s, this returns
            // true only once realtimeSinceStartup passes 190 s.
            return lastTimeRequestBanner == 0f || (Time.realtimeSinceStartup - lastTimeRequestBanner > IntervalBetweenLoads);
        }

        return false;
    }

    #region Mensagens

    private void OnMessage(string message)
    {
        // The show string is tested first, so if messageToShow and messageToHide were equal, only
        // Show would run.
        if (message == this.messageToShow)
        {
            GameData.Tracer.Write(this.gameObject.name + " received the message:" + message);
            lastMsgReceived = message;
            Show();
        }
        else if (message == this.messageToHide)
        {
            GameData.Tracer.Write(this.gameObject.name + " received the message:" + message);
            lastMsgReceived = message;
            Hide();
        }
    }

    #endregion

    #region States

    /// <summary>
    /// Base state. Every call is only traced except Hide and OnAdFailedToLoad. Hide hides any
    /// existing view and logs its exceptions instead of throwing. OnAdFailedToLoad falls back to
    /// Initialized.
    /// </summary>
    protected abstract class State
    {
        protected GoogleBannerAd _context;

        public State(GoogleBannerAd context)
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

        public virtual void ReLoad(AdRequest request)
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".ReLoad() Ignored");
        }

        public virtual void OnAdLoaded(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleBannerAd.OnAdLoaded() Ignored");
        }

        public virtual void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            // Replaces whichever state received the failure, loaded states included. The existing
            // bannerView is kept, so the next Show or Load only issues another LoadAd.
            this._context._state = new State_Initialized(this._context);
        }

        public virtual void OnAdClosed(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleBannerAd.OnAdClosed() Ignored");
        }

        public virtual void OnAdLeavingApplication(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleBannerAd.OnAdLeavingApplication() Ignored");
        }

        public virtual void OnAdOpening(object sender, EventArgs e)
        {
            GameData.Tracer.Write("GoogleBannerAd.OnAdOpening() Ignored");
        }

        public virtual void Show()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Show() Ignored");
        }

        public virtual void Hide()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Hide() - Inicio");

            try
            {
                if (this._context.bannerView != null)
                {
                    this._context.bannerView.Hide();
                    GameData.Tracer.Write(this._context.gameObject.name + ".Hide() executed");
                }
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Hide() - ERRO:" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Overrides nothing. With no view created, Hide finds bannerView null and the other calls are
    /// only traced.
    /// </summary>
    protected class State_AD_Disabled : State
    {
        public State_AD_Disabled(GoogleBannerAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Disabled");
        }
    }

    protected class State_Initial : State
    {
        public State_Initial(GoogleBannerAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Initial");
        }

        /// <summary>
        /// Moves to Initialized only after the view is created and every handler is attached. On an
        /// exception the state stays Initial, so the next Show's AlwaysTryLoadLogic tries creation
        /// again.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // Cria um banner
                this._context.bannerView = new BannerView(this._context.adUnitId_Banner, AdSize.Banner, (AdPosition)_context.Position);

                // Callbacks para os eventos
                this._context.bannerView.OnAdLoaded += _context.OnAdLoaded;
                this._context.bannerView.OnAdFailedToLoad += _context.OnAdFailedToLoad;
                this._context.bannerView.OnAdClosed += _context.OnAdClosed;
                this._context.bannerView.OnAdLeavingApplication += _context.OnAdLeavingApplication;
                this._context.bannerView.OnAdOpening += _context.OnAdOpening;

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
        public State_Initialized(GoogleBannerAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Initialized");
        }

        /// <summary>
        /// Switches state as soon as LoadAd returns, without waiting for OnAdLoaded, which this
        /// state and the loaded states only trace.
        /// </summary>
        public override void Load(AdRequest request)
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Load(request)");

            try
            {
                // Em caso de falha em requisitar o Banner, o "OnAdFailedToLoad" e executando, e mudando o state pra versao apropriada
                this._context.bannerView.LoadAd(request);

                this._context._state = new State_AdLoaded_Invisible(this._context);
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Load(request) ERRO: " + ex.Message);
            }
        }

        /// <summary>
        /// Same step as Load, reached through Reload when the banner is in this state, such as
        /// after a load failure.
        /// </summary>
        public override void ReLoad(AdRequest request)
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".ReLoad() - Inicio");

            try
            {
                // Em caso de falha em requisitar o Banner, o "OnAdFailedToLoad" e executando, e mudando o state pra versao apropriada
                this._context.bannerView.LoadAd(request);

                this._context._state = new State_AdLoaded_Invisible(this._context);
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".ReLoad() - ERRO:" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Obsolete as an error, so any code that constructs this class fails to compile; nothing in
    /// this file does.
    /// </summary>
    [Obsolete("Testando no emulador, os eventos OnAdLoaded e OnAdFailedToLoad nao sao executados, entao nao utilizei este estado. pulei direto pro Loaded Invisible", true)]
    protected class State_AdLoading : State
    {
        public State_AdLoading(GoogleBannerAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Loading");
        }

        public override void OnAdLoaded(object sender, EventArgs e)
        {
            this._context._state = new State_AdLoaded_Invisible(this._context);
        }
    }

    /// <summary>
    /// Banner foi carregado, mas esta invisivel
    /// </summary>
    protected class State_AdLoaded_Invisible : State
    {
        public State_AdLoaded_Invisible(GoogleBannerAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Loaded Invisible");

            // Por padrao, o banner entra na cena visivel. Se nao esta no State correto, oculta banner
            if (this._context.bannerView != null)
            {
                // Runs on every entry into this state, including from State_AdLoaded_Visible.Hide,
                // where the base Hide has already hidden the view.
                this._context.bannerView.Hide();
            }
        }

        public override void Show()
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".Show() - Inicio");

            try
            {
                // If this throws, the state stays invisible, so a later show message tries again.
                this._context.bannerView.Show();
                GameData.Tracer.Write(this._context.gameObject.name + ".Show() - executed");

                this._context._state = new State_AdLoaded_Visible(this._context);
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".Show() - ERRO:" + ex.Message);
            }
        }

        /// <summary>
        /// Stays in this state and calls Hide right after LoadAd, matching the hiding done by the
        /// constructor.
        /// </summary>
        public override void ReLoad(AdRequest request)
        {
            GameData.Tracer.Write(this._context.gameObject.name + ".ReLoad() - Inicio");

            try
            {
                this._context.bannerView.LoadAd(request);
                this._context.bannerView.Hide();
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write(this._context.gameObject.name + ".ReLoad() - ERRO:" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Banner foi carregado, e mostrado na cena
    /// </summary>
    protected class State_AdLoaded_Visible : State
    {
        public State_AdLoaded_Visible(GoogleBannerAd context) : base(context)
        {
            GameData.Tracer.Write(_context.gameObject.name + " State = Loaded Visible");
        }

        /// <summary>
        /// Apart from a load failure, this is the only way out of the visible state; it moves back
        /// to invisible after the base Hide.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            this._context._state = new State_AdLoaded_Invisible(this._context);
        }
    }
    #endregion
}
