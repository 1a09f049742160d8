/*
 * Camera for chapter selection. On enable it picks the remembered index for the module or, in
 * single player, the chapter of the last level played, then jumps onto it. Each frame only the
 * activateOnChange object at the selected index is kept active, and every index change is saved to
 * GameGlobalValues.LastMenu.Chapters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChaptersMenuCamera : CameraMenu_Base {
		
    public GameModule module=GameModule.SinglePlayer;
    public List<int> chapterIDs=new List<int>();
	
	
	public List<GameObject> activateOnChange=new List<GameObject>();
	
	
	public List<ActionGeneric> actionOnOkButton=new List<ActionGeneric>();
	protected override void InitialValidations ()
	{
		base.InitialValidations();
		
		// Each followed object needs a chapter id; extra ids are allowed.
		if(chapterIDs.Count<followObjects.Count)
            throw new UnityException("Falta especificar numero de algum capitulo ChaptersMenuCamera");
		
	}
	
	void OnEnable()
	{
		
		int selectedIndex;
		if(GameGlobalValues.LastMenu.Chapters.GetLastIndex(this.module, out selectedIndex))
		{
			setTargetIndex(selectedIndex);
		}
		else
		{
			try
			{
				if(module==GameModule.SinglePlayer)
				{
					LevelKey lastLevelPlayed=null;
					lastLevelPlayed=GameData.lastLevel.levelKey1P;
					
					if(lastLevelPlayed!=null)
					{
						
						// Chapter ids are 1-based and clamped at 1, so chapter 3 gives index 2 and
						// chapter 0 gives index 0.
						int chapterID=Mathf.Max(lastLevelPlayed.chapterID,1);
						int index=chapterID-1;
						setTargetIndex(index);
                        GameGlobalValues.LastMenu.Chapters.SetLastIndex(this.module, this.selectedMenuIndex);
					}
					
				}
				
			}
			catch(System.Exception ex)
			{
				GameData.Tracer.Write("Erro identificar a ultima fase aberta para reposicionar o menu");
                // If the lookup fails, the selection falls back to the first chapter.
                this.selectedMenuIndex=0;
			}
		}
		
		
        SetOnTargetPosition(new Vector2(-3,0));
		
	}
	
	protected override void Update ()
	{
		base.Update();
		
		UpdateActiveObjectsInPosition();
	}
	
	void UpdateActiveObjectsInPosition()
	{
		// If the list is shorter than the selected index plus one, nothing is switched.
		if(activateOnChange.Count>this.selectedMenuIndex)
		{
			GameObject activeObject=activateOnChange[this.selectedMenuIndex];
			
			
			foreach(GameObject o in activateOnChange)
			{
				if(o!=activeObject && o.activeInHierarchy)
				{
					o.SetActive(false);
				}
			}
			
			if(!activeObject.activeInHierarchy)
			{
				activeObject.SetActive(true);
			}
			
			
		}
	}
	
	
	protected  override void OnIndexChange ()
	{
        GameGlobalValues.LastMenu.Chapters.SetLastIndex(this.module, this.selectedMenuIndex);
		
	}
	
}
