using UnityEngine;
using TelleVia.Store;

/// <summary>
/// Test panel for one product. It shows one of four status objects as the purchase moves through
/// the store's states.
/// </summary>
public class BuyItemTest : ActionGeneric {
	
	public GameObject whenReady ;
	public GameObject whenProcessing;
	public GameObject whenWaitingInternal;
	public GameObject whenSuccess;
	
	public	string productID = string.Empty;
	public bool useTransaction = true;
	public bool browseMetaDataToLog = true;
	
	/// <summary>
	/// Starts true so that whenReady is shown once, on the first frame after the store reports it
	/// is initialized.
	/// </summary>
	private bool waitingInitialized = true;
	
	private void Awake() {
        // The store events are static. Subscribing here and unsubscribing in OnDestroy stops them
        // from calling this object after it is destroyed.
        TelleVia.Store.Logic.OnPendingPurchase     += OnPurchasePending;
        TelleVia.Store.Logic.OnPurchaseFailedEvent += OnPurchaseFailed;
		this.whenReady.SetActive(false);
		this.whenProcessing.SetActive(false);
		this.whenWaitingInternal.SetActive(false);
		this.whenSuccess.SetActive(false);
	}
	
	private void OnDestroy() {
		TelleVia.Store.Logic.OnPendingPurchase -= OnPurchasePending;
		TelleVia.Store.Logic.OnPurchaseFailedEvent -= OnPurchaseFailed;
	}
	 
	
	private void Update() {
		//Check when the store completed the initialize
		//then put whenReady as active
		if(TelleVia.Store.Logic.IsInitialized) {
			if(this.waitingInitialized) {
				this.whenReady.SetActive(true);
				this.waitingInitialized = false;
			}
			if(this.browseMetaDataToLog) {
				TelleVia.Store.Logic.Instance.BrowsingProductMetadata_to_log();
				this.browseMetaDataToLog = false;//faz apenas uma vez
			}
			
			// Once success is shown it stays. Until then the local balance is polled each frame,
			// so an item the store restores also turns it on.
			if(!this.whenSuccess.activeSelf) {
				//Verificar se o item foi realmente comprado
				if(LocalItems.HasItem(this.productID)) {
					this.whenSuccess.SetActive(true);
				}
			}
		}
		
	}
	
	override public void Execute() {

		if(TelleVia.Store.Logic.IsInitialized) {
			GameData.Tracer.Write("BuyTest Execute (em andamento...)");
			TelleVia.Store.Logic.Instance.InitiatePurchase(this.productID, this.useTransaction);
			
			//Alterar o status visual
			this.whenReady.SetActive(false);
			this.whenProcessing.SetActive(true);
			this.whenWaitingInternal.SetActive(false);
		} else {
			GameData.Tracer.Write("BuyTest Execute (store ainda NAO INICIALIZOU!! ***");
		}
			
	}
	
	private void OnPurchasePending(string productID) {
		//mostrar status processando
		this.whenReady.SetActive(false);
		this.whenProcessing.SetActive(false);
		this.whenWaitingInternal.SetActive(true);
		
		//Informar que o item foi adquirido
		TelleVia.Store.LocalItems.RenewItemValues(productID, 1);
		
		//Confirmar a compra
		TelleVia.Store.Logic.Instance.ConfirmPendingPurchase();
		
		this.whenReady.SetActive(true);
		this.whenProcessing.SetActive(false);
		this.whenWaitingInternal.SetActive(false);
		this.whenSuccess.SetActive(true);
		
		//Não fazer mais nada. A tela do GameOver trata se o player
		//ganhou pontos e consome o item (se for necessario)
	}
	
	private void OnPurchaseFailed(string productID) {
		GameData.Tracer.Write("OnPurchaseFailed(" + productID + ")");
		
		whenReady.SetActive(true);
		whenProcessing.SetActive(false);
		whenWaitingInternal.SetActive(false);
		whenSuccess.SetActive(false);
	}
}
