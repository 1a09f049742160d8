/*
 * Tracks whether expectedObject is inside this 2D trigger, and raises the finish-area event only
 * when that state flips.
 */
using UnityEngine;

public class FinishArea:MonoBehaviour
{
	public string Obs;
	public GameObject expectedObject=null;
	public bool arrived=false;
	/// <summary>
	/// When false, arrived stays true once reached, because OnTriggerExit2D then ignores the exit.
	/// </summary>
	public bool onlyInArea=true;

	public bool IsOK{get{return arrived;}}

	void Start()
	{
		arrived=false;
	}

	public virtual bool HasExpectedObjects{
		get{return expectedObject!=null;}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(!arrived && null!=expectedObject && other.gameObject==expectedObject){
			arrived=true;
			GameEvents.instance.Trigger_OnFinishAreaStatusChanged();
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(onlyInArea && arrived && null!=expectedObject && other.gameObject==expectedObject){
			arrived=false;
			GameEvents.instance.Trigger_OnFinishAreaStatusChanged();
		}
	}
}
