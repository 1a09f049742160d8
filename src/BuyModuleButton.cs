/*
 * Store button for one item. If the item is already owned, it loads levelName. Otherwise it starts
 * a purchase, which may first be confirmed through a yes/no message box whose answers feed back
 * into the same flow. pendingPurchase blocks repeated taps until the purchase ends or the player
 * answers no.
 */
using UnityEngine;
using TelleVia.Store;

public abstract class BuyModuleButton:TouchablePhaseFiltered
{
	public string itemID = string.Empty;
	public string levelName=string.Empty;
	public int qtyPerLote=1;
	public GameObject activateOnPurchase;
	public MsgBox msgBoxQuestion;
	private bool pendingPurchase=false;

	
	protected virtual void Start()
	{
		if(activateOnPurchase!=null){
			activateOnPurchase.SetActive(false);
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a single pair of handlers attached
	/// across enable cycles.
	/// </summary>
	protected virtual void OnEnable()
	{
		if(null!=msgBoxQuestion){
			msgBoxQuestion.OnYes+=OnQuestionResponse_YES;
			msgBoxQuestion.OnNo+=OnQuestionResponse_NO;
		}
	}
	
	protected virtual void OnDisable()
	{
		if(null!=msgBoxQuestion){
			msgBoxQuestion.OnYes-=OnQuestionResponse_YES;
			msgBoxQuestion.OnNo-=OnQuestionResponse_NO;
		}
	}

	private void GiveItemNow()
	{
		LocalItems.GiveItem(itemID,qtyPerLote);
	}

	protected virtual void ButtonAction()
	{
		if (LocalItems.HasItem(itemID))
			SceneManager.LoadScene(levelName);
		else if(!pendingPurchase) {
			pendingPurchase=true;
			// Beta testers with no message box get the item at once, while everyone else without a
			// box goes through StartPurchaseFlow.
			if(GameData.isBetaTester) {
				if(msgBoxQuestion!=null) {
					msgBoxQuestion.Show();
				} else {
					GiveItemNow();
					PosPurchaseActions();
				}
			} else {
				if(msgBoxQuestion!=null) {
					msgBoxQuestion.Show();
				} else {
					StartPurchaseFlow();
				}
			}
		}
	}

	private void OnQuestionResponse_YES()
	{
		StartPurchaseFlow();
	}
	
	private void OnQuestionResponse_NO()
	{
		pendingPurchase=false;
	}

	private void StartPurchaseFlow()
	{
		if(Application.platform == RuntimePlatform.Android)	{
		} else {
			GiveItemNow();
			PosPurchaseActions();
		}
	}

	private void PosPurchaseActions()
	{
		if(null!=activateOnPurchase){
			activateOnPurchase.SetActive(true);
		}
		pendingPurchase=false;
	}
}
