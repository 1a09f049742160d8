/*
 * Holds one chapter's level groups and, in Awake, indexes them by numeric group id in
 * levelGroupsDic after checking the required references. It also records the menu enable state
 * from PresentationEvents.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChapterLevels : MonoBehaviour
{
	public GameModule module;
	public int chapterID;
	[HideInInspector]
	public bool menuEnable=true;
		
	public List<MenuLevels> levelGroups=new List<MenuLevels>();
	
	public Dictionary<int, MenuLevels> levelGroupsDic=new Dictionary<int, MenuLevels>();
	
	public ShowAdvise comingSoonAdvise;
	public IWorker waitThisWorker;
	public GameObject activateThisOnLevelRewarded;
	
	// Use this for initialization
	void Awake () {
		
		this.SignEvents();
		
		this.Validations();
		this.LoadReferences();
		
	}
	
	void OnDestroy() 
	{
		this.UnsignEvents();
	}
	
	public void LoadReferences()
	{
		foreach(MenuLevels level in this.levelGroups)
		{
			// Keys are the parsed groupID: a repeated id keeps the later group, and a non-numeric
			// id throws.
			levelGroupsDic[Convert.ToInt32(level.groupID)]=level;
		}
	}
	
	void Validations()
	{
		// A chapterID of 0 or a missing comingSoonAdvise or waitThisWorker throws, which stops
		// Awake before the dictionary is built.
		if(this.chapterID==0)
			throw new UnityException("No [MenuLevels] e preciso preencher o [chapterID]");
		
		if(null==comingSoonAdvise)
			throw new UnityException("Falta [commingSoonAdvise] no [MenuLevels]");
		
		if(null==waitThisWorker)
			throw new UnityException("Falta [waitThisWorker] no [MenuLevels]");
		
	}
	
	#region eventos
	
	
	private void SignEvents()
	{
		PresentationEvents.OnMenusEnable +=new PresentationEvents.OnMenusEnableEventHandler(OnMenusEnable);
	}
	
	private void UnsignEvents()
	{
		PresentationEvents.OnMenusEnable -=new PresentationEvents.OnMenusEnableEventHandler(OnMenusEnable);
	}
	
	void OnMenusEnable(bool enable)
	{
		
		this.menuEnable=enable;
	}
	
	#endregion
}
