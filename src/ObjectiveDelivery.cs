/*
 * Delivery objective that counts distinct objects whose tag is in tagDeliveryList as they enter
 * its 2D trigger. It completes once quantityDesired objects are counted, then records the count
 * and a per-minute rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveDelivery:ObjectiveGeneric
{
	public List<string> tagDeliveryList=new List<string>();
	public int quantityDesired = 1;
	public ShowQuantityMode showQuantityMode=ShowQuantityMode.OnlyMoreThanOne;

	public List<GameObject> checkedList=new List<GameObject>();

	public ObjectiveDelivery()
	{
	}

	public enum ShowQuantityMode {OnlyMoreThanOne=1, AlwaysShow, DontShow};

	public override void BeforeStart()
	{
	}

	protected override void Start()
	{
		base.Start();
		// With OnlyMoreThanOne and quantityDesired 1, no counter is shown; with quantityDesired 3,
		// the status starts at 0/3.
		if(showQuantityMode==ShowQuantityMode.AlwaysShow || (showQuantityMode==ShowQuantityMode.OnlyMoreThanOne && quantityDesired>1)){
			CurrentStatus.numericValueConquered=0;
			CurrentStatus.numericValueTarget=quantityDesired;
			CurrentStatus.hasNumericInfo=true; 
		}
	}
	
	protected override void OnComplete ()
	{
		base.OnComplete ();
		if(objectiveInfo!=null) {
			objectiveInfo.quantity=CurrentStatus.numericValueConquered;
		}
	}
	
	protected override void OnFinishLevel(float levelFinishTime)
	{
        if (CurrentStatus.numericValueConquered > 0)
        {
            float v = (float)CurrentStatus.numericValueConquered;
            // For example, 6 deliveries in a 90 s level give 6 / 1.5 = 4.
            objectiveInfo.efficiency = v / (levelFinishTime / 60f); //quantidade por minuto
        }
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(GameFlags.levelFinished){
			return;
		}
		// checkedList counts each object once, even if it leaves the trigger and enters again.
		if(other.gameObject.tag!=null && tagDeliveryList.Contains(other.gameObject.tag) && !checkedList.Contains(other.gameObject)){
			checkedList.Add(other.gameObject);
			if(CurrentStatus.hasNumericInfo) {
				CurrentStatus.numericValueConquered=checkedList.Count;
			}
			Trigger_OnStatusChanged();
			if(checkedList.Count>=quantityDesired){
				OnComplete();
			}
		}
	}
}
