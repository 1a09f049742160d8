/*
 * Objectives panel with three ObjectiveButtons, shown while the game is paused and briefly during
 * play. Start validates references, subscribes to game and button events, then deactivates the
 * object; once controls are ready, it binds the level's objectives to the buttons. Completing a
 * secondary objective or updating a counter shows the panel for briefTimeVisible seconds using the
 * two ScaleUpdaters, while completing the main objective keeps it shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivesOnMenu:MonoBehaviour
{
	public ObjectiveButton objectiveButton1;
	public ObjectiveButton objectiveButton2;
	public ObjectiveButton objectiveButton3;

	public ScaleUpdater scaleUp;
	public ScaleUpdater scaleDown;
	
	/// <summary>
	/// Realtime at which the current brief showing began; zero means no timed showing is active.
	/// </summary>
	public float startBriefVisible=0f;
	public float briefTimeVisible=4f;
	
	private List<AjustBounds> ajustBehaviors=new List<AjustBounds>();

	void Start()
	{
		if(null==objectiveButton1 || null== objectiveButton2 || null==objectiveButton3){
			throw new UnityException("O [ObjectivesOnMenu] precisa dos [objectiveButtons] setados ");
		}
		if(null==scaleUp){
			throw new UnityException("O [ObjectivesOnMenu] precisa dos [scaleUp] setado (e no mesmo gameobject) ");
		}
		if(null==scaleDown){
			throw new UnityException("O [ObjectivesOnMenu] precisa dos [scaleDown] setado (e no mesmo gameobject) ");
		}

		scaleUp.enabled=false;
		scaleDown.enabled=false;

		GetAjustBoundBehavior(objectiveButton1);
		GetAjustBoundBehavior(objectiveButton2);
		GetAjustBoundBehavior(objectiveButton3);
		
		GameEvents.instance.OnReadyToEnableControls+=OnReadyToEnableControls;
		GameEvents.instance.OnObjectiveCompleted+=OnObjectiveCompleted;
      	objectiveButton1.OnButtonUpdated+=OnButtonUpdated;
      	objectiveButton2.OnButtonUpdated+=OnButtonUpdated;
      	objectiveButton3.OnButtonUpdated+=OnButtonUpdated;

		// The subscriptions above are plain C# events, so their handlers still run while this
		// object is inactive and can reactivate it.
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		GameEvents.instance.OnReadyToEnableControls-=OnReadyToEnableControls;
		GameEvents.instance.OnObjectiveCompleted-=OnObjectiveCompleted;
      	objectiveButton1.OnButtonUpdated-=OnButtonUpdated;
      	objectiveButton2.OnButtonUpdated-=OnButtonUpdated;
      	objectiveButton3.OnButtonUpdated-=OnButtonUpdated;
	}

	private void GetAjustBoundBehavior(ObjectiveButton from)
	{
		AjustBounds b=from.GetComponentInChildren<AjustBounds>();
		if(b!=null){
			ajustBehaviors.Add(b);
		}
	}
	
	private void OnReadyToEnableControls()
	{
		AssociateObjects();
		RefreshAllObjectiveImages();
	}
	
	private void AssociateObjects()
	{
		// Button N shows objective N; OnObjectiveCompleted maps ObjectiveID 0, 1 and 2 back to
		// these buttons.
		objectiveButton1.SetObjectiveRelated(GameFlags.levelDetails.objective1); //0
		objectiveButton2.SetObjectiveRelated(GameFlags.levelDetails.objective2); //1
		objectiveButton3.SetObjectiveRelated(GameFlags.levelDetails.objective3); //2
	}
	
	private void RefreshAllObjectiveImages()
	{
		objectiveButton1.RefreshImages();
		objectiveButton2.RefreshImages();
		objectiveButton3.RefreshImages();
	}
	
	void Update() {
		// Update runs only while the object is active. With the default 4 s, a showing started at
		// t=10 hides on the first frame after t=14.
		if(startBriefVisible>0 && Time.realtimeSinceStartup - startBriefVisible > briefTimeVisible){
			startBriefVisible=0f;
			gameObject.SetActive(false);
		}
	}

	private void OnObjectiveCompleted(ObjectiveGeneric objectiveControl)
	{
		ObjectiveButton buttonRelated=null;
		// IDs outside 0 to 2 match no button and are ignored.
		switch (objectiveControl.ObjectiveID) {
			case 0:{ buttonRelated=objectiveButton1; break; }
			case 1:{ buttonRelated=objectiveButton2; break; }
			case 2:{ buttonRelated=objectiveButton3; break; }
		}
		if(null!=buttonRelated){
			// Completing the main objective calls BriefVisibleOff, which zeroes the timer so that
			// the panel stays up.
			if(objectiveControl.IsMainObjective) {
				BriefVisibleOff();
			} else {
				BriefVisible();
			}
			buttonRelated.RefreshImages();
			buttonRelated.StartAnimation_OnComplete();
		}
	}

	private void OnButtonUpdated()
	{
		BriefVisible();
		scaleUp.SetMinTimeVisible(2f);
	}

	public void TurnVisible_GamePaused()
	{
		// Zeroing the timer keeps Update from hiding the panel while the game is paused.
		startBriefVisible=0f;
		scaleUp.ResetInterval();
		scaleDown.ResetInterval();
		scaleUp.fromScale=gameObject.transform.localScale;
		scaleUp.enabled=true;
		scaleDown.enabled=false;
		gameObject.SetActive(true);
	}
	
	public void TurnInvisible_GameRolling()
	{
		scaleUp.ResetInterval();
		scaleDown.ResetInterval();
		scaleDown.waitToStart_used=0;
		scaleDown.fromScale=gameObject.transform.localScale;
		scaleUp.enabled=false;
		scaleDown.enabled=true;
	}

	private void BriefVisible()
	{
		// A new brief showing starts only while scaleUp is disabled; a call during a scale-up does
		// nothing.
		if(!scaleUp.enabled){
			startBriefVisible=Time.realtimeSinceStartup;
			scaleUp.ResetInterval();
			scaleDown.ResetInterval();
			scaleUp.ResetWaitTime();
			scaleDown.ResetWaitTime();
			if(scaleDown.enabled){ //when turning for many times the brief visible, the actual size is smaller, 
				scaleUp.fromScale=gameObject.transform.localScale;
			} else {
				scaleUp.fromScale=new Vector3(0f,0f,0f); //only first time start from 0
			}
			scaleUp.enabled=true;
			scaleDown.enabled=true;
			gameObject.SetActive(true);
		}
	}

	private void BriefVisibleOff()
	{
		startBriefVisible=0f;
		scaleUp.ResetInterval();
		scaleDown.ResetInterval();
		scaleDown.enabled=false;
		scaleUp.enabled=true;
		gameObject.SetActive(true);
	}
}
