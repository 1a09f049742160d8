using UnityEngine;
using TelleVia.Rules.LevelAccess;
using TelleVia.Rules.Commercial;

/// <summary>
/// Level-select button whose sprite index holds its state: 0 locked, 1 open with no stars, then one
/// more per star.
/// </summary>
public class LevelButton : TouchableObject {
	
	//=========================================================
	// PROPRIEDADES VISIVEIS
	//=========================================================
	public Sprite[] sprites;
	public string levelID;
	
	// Fases Especias
	[Tooltip("Marcando, o level estara sempre liberado (para fases speciais)")]
	public bool alwaysLiberated = false;
	/// <summary>
	/// Inclusive range of level numbers that must all have three stars before this special level
	/// opens.
	/// </summary>
	public int levelDependentFirst;
	public int levelDependentLast;
	
	//=========================================================
	// OUTRAS PROPRIEDADES
	//=========================================================
	public bool LevelEnabled
	{
		get{
			// Any state above 0 means the level is open.
			return (this._stateNumber > 0);
		}
	}
	
	// accept:
	//		0 - nao liberado
	//		1 - liberado, sem estrelas
	//		2 - 1 estrela
	//		3 - 2 estrelas
	//		4 - 3 estrelas
	private int _stateNumber = 0;
	
	private MenuLevels _menuLevelsParent;
	
	// Cache
	private SpriteRenderer spriteRenderer;
	
	//=========================================================
	// METODOS UNITY
	//=========================================================
	protected override void Awake () {
		base.Awake();
		
		this.group = TouchableGroup.Menu;
		
		// Expects the button to be a direct child of a MenuLevels object; otherwise the parent
		// reference is null.
		GameObject parent = base.gameObject.transform.parent.gameObject;
		_menuLevelsParent = parent.GetComponent<MenuLevels>();
		
	}//fim do metodo
	
	//only for wait another level finish
	
	private IWorker _waitThisWorker;
	private void OnEnable()
	{
		// Atribuir o [_waitThisWorker], para fazer sequencia na abertura das fases
		_waitThisWorker = _menuLevelsParent.chapter.waitThisWorker;
	}
	
	//=========================================================
	// METODOS DE LOGICA
	//=========================================================
	public string GetLevelName()
	{
		ChapterLevels c = _menuLevelsParent.chapter;
		return GameRules.Names.GetLevelName(c.module,
		                                    c.chapterID,
		                                    _menuLevelsParent.groupID,
		                                    this.levelID);
	}//fim do metodo
	
	// obtem a chave do levelID que o botao representa
	public LevelKey GetLevelKey(GameModule module, MenuLevels myGroup)
	{
		return new LevelKey(module)
		{
			chapterID = myGroup.chapter.chapterID,
			groupID = myGroup.groupID,
			levelID = this.levelID
		};
	}//fim do metodo
	
	// chamado pelo codigo que calcula a animacao dos botoes
	public void SetSprite(int stateIndex)
	{
		if(null == this.spriteRenderer)
		{
			this.spriteRenderer = base.gameObject.GetComponent<SpriteRenderer>();
		}
		
		// An out-of-range index or missing sprite leaves both the sprite and the state unchanged.
		if((null != this.spriteRenderer)
		&& (this.sprites.Length > stateIndex)
		&& (this.sprites[stateIndex] != null))
		{
			this.spriteRenderer.sprite = this.sprites[stateIndex];
			_stateNumber = stateIndex;
		}
		
	}//fim do metodo
	
	public override void Touching (TouchInfo touch)
	{
		// Se o pai nao esta trabalhando (para evitar multi-abertura)
		// OU se o pai esta trabalhando, mas ja acabou, pode soltar todos os botoes
		if ( !_waitThisWorker.IsWorkingNow() || _waitThisWorker.IsWorkingNow_AlmostDone())
		{
			ProcessOpenLevelItent();
		}
	}
	
	private bool IsMenusLogicalEnabled()
	{
		return _menuLevelsParent.chapter.menuEnable;
	}
	
	public void ProcessOpenLevelItent()
	{
		if ( IsMenusLogicalEnabled() )
		{
			string levelName = GetLevelName();
			// The key is derived from the name so the access rules and the commercial offer use
			// the same item.
			LevelKey itemKey = GameRules.Names.GetLevelKey(levelName);
			if (!string.IsNullOrEmpty (levelName)) {
				Debug.Log ("Intencao de abrir o LevelName=" + levelName);
				if (LevelEnabled) {
					// A name that cannot be loaded is treated as a level still to come and shows
					// the advice for two seconds.
					if (SceneManager.CanLoad (levelName)) {
						var isItemAllowedToPlay = LevelAccessRules.CanOpenThisLevel (itemKey);
						if (isItemAllowedToPlay == LevelAccessRules.Response.AccessLibered) {
							Debug.Log ("LEVEL LIBERADO");
							_OpenLevelAction(levelName);
						}else if(isItemAllowedToPlay == LevelAccessRules.Response.Denied_RequestCommercialSolution)
						{
							Debug.LogFormat("ACESSO NEGADO -> SOLUCAO COMERCIAL para liberar o itemID: [{0}]", levelName);
							
							// The reward handler is subscribed only once per button, however many
							// times the offer is shown.
							if(!onUserRewardedSigned)
							{
								CommercialDepartment.OnUserRewarded += OnUserRewarded;
								onUserRewardedSigned = true;
							}
							
							CommercialDepartment.Trigger_OnShowOptionsToAccessLevel(itemKey, levelName);
						}
					}else{
						// SE O LEVEL NAO EXISTE
						// mostrar uma mensagem de texto, "breeevee", foi mais facil pegar
						// esse uniqueItems, pois tenho certeza disponivel nos projetos
						ShowAdvise showAdvise = _menuLevelsParent.chapter.comingSoonAdvise;
						showAdvise.ShowDuring(2);
					}
				}
			}
		}
	}//fim do metodo
	
	//=========================================================
	// AUX
	//=========================================================
	private void _OpenLevelAction(string _levelName) {
		SceneManager.LoadSceneUsingLoader(_levelName);
	}//fim do metodo
	
	//=========================================================
	// HACK: para quando o player comprar atraves do comercial.
	//=========================================================
	void OnUserRewarded(string itemID, int qty)
	{
		// Only the button whose level was rewarded moves the chapter's activation object onto
		// itself and shows it.
		if(itemID == this.GetLevelName() && null != _menuLevelsParent.chapter.activateThisOnLevelRewarded)
		{
			var clone = _menuLevelsParent.chapter.activateThisOnLevelRewarded;
			clone.transform.position = this.gameObject.transform.position;
			clone.SetActive(true);
		}
	}
	
	private bool onUserRewardedSigned = false;
	protected override void OnDestroy()
	{
		// Unsubscribes from the static event so it does not keep a destroyed button alive or call
		// into it.
		if(onUserRewardedSigned)
		{
			CommercialDepartment.OnUserRewarded -= OnUserRewarded;
		}
		
		base.OnDestroy();
	}
}//fim da classe
