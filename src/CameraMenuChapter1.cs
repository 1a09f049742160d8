/*
 * Drives the level-select camera of one chapter. It follows the level groups through
 * CameraMenu_Base and moves a focus marker over each group's grid of level buttons, which is at
 * most 5 columns by 3 rows. On enable it looks up the last level played for this module and
 * chapter and focuses it. If that button cannot be found yet, it subscribes to the group's
 * OnMenuLevelsLoaded event and tries again there. Each Update runs the base chase first, then
 * reads the next/prev buttons, the navigation axes and ok/start, and the last two open the
 * selected level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CameraMenuChapter1 : CameraMenu_Base {

	public int ChapterID=1;
	public GameModule module=GameModule.SinglePlayer;

	public ChapterLevels levels;
	
	public GameObject focusOnButton;
	
	
	LevelButton selectedButton;
	
	
	Vector2 buttonSelectedCoordinate=new Vector2(0,0);
	
	private const int COLUMNS_COUNT=5;
	private const int ROWS_COUNT=3;
	const int COLUMNS_MAXINDEX=COLUMNS_COUNT-1;
	const int ROWS_MAXINDEX=ROWS_COUNT-1;
	const float NAVEGATE_WAIT_TIME=0.4f;	
	private float lastNavegateTime;

	protected override void Awake()
	{
		base.Awake();
		
		if(levels==null)
			throw new UnityException("Falta setar o objeto [levels] na camera, em [CameraMenuChapter1]");
		
		// The Inspector value is overwritten, so the last-level check compares against
		// levels.chapterID.
		ChapterID=levels.chapterID;
		
	}
	
	protected override void OnDestroy() 
	{
		base.OnDestroy();
		// Removes the handler from every group, including groups it was never added to; in C#
		// removing a handler that was not added has no effect. Exceptions are only logged.
		try
		{
			
			foreach(MenuLevels oneLevel in levels.levelGroups)
			{
				oneLevel.OnMenuLevelsLoaded -=new MenuLevels.OnMenuLevelsLoadedEventHandler(OnWaitedMenuLevelsLoaded);
			}
		
		}
		catch(System.Exception ex)
		{
			GameData.Tracer.Write("FALHA em CameraMenuChapter1: contorno [desassinando eventos de MenuLevels] OnDestroy");
		}
		
	}
	
	void OnWaitedMenuLevelsLoaded()
	{
		this.SelectedLastLevelLogic();
	}
	
	private void SelectedLastLevelLogic()
	{
		try
		{
			LevelKey lastLevelPlayed=GameData.lastLevel.GetLastLevelPlayed(module);
			
			// Focuses only a level of this chapter that has a group id; otherwise the selection
			// keeps its current index.
			if(lastLevelPlayed!=null && !String.IsNullOrEmpty(lastLevelPlayed.groupID) && lastLevelPlayed.chapterID==this.ChapterID)
			{
				this.SelectedLevelOnMenu(lastLevelPlayed);
				
			}
		
		}
		catch(System.Exception ex)
		{
			GameData.Tracer.Write("Erro identificar a ultima fase aberta para reposicionar o menu");
		}
		
	}
	
	
	void OnEnable()
	{
		this.SelectedLastLevelLogic();
		// Runs after SelectedLastLevelLogic may have changed selectedMenuIndex, so the camera
		// jumps onto that group with an extra x offset of -5.
		base.SetOnTargetPosition(new Vector2(-5,0));
		
	}
	
	protected void SelectedLevelOnMenu(LevelKey level)
	{
		// groupID is a 1-based numeric string, so group "3" becomes menu index 2. A non-numeric id
		// throws, and the caller logs it.
		int indexInMenu=Convert.ToInt32(level.groupID);
		indexInMenu-=1;

		this.selectedMenuIndex=indexInMenu;
		this.StartFocusOnLevel(level);
			
		
			
	}
	
	protected override void Update ()
	{
	
		base.Update();
		
		CheckButtons();
		
	}
	
	
	private void CheckButtons()
	{
 	  
		if(Input.GetButtonDown("next"))
		{
			SetNext();
			// The same grid coordinate is kept in the new group; SelectThisButton leaves the
			// marker where it is if that cell does not exist there.
			SelectThisButton(this.selectedMenuIndex, buttonSelectedCoordinate);
			return;
		}
		else if(Input.GetButtonDown("prev"))
		{
			SetPrevious();
			SelectThisButton(this.selectedMenuIndex, buttonSelectedCoordinate);
			return;
		}
		
	
		float navH=Input.GetAxis("navegateH");
		float navV=Input.GetAxis("navegateV");
		
		
		bool buttonChanged=false;

		// Releasing both axes resets the timer, so the next press moves at once. Holding an axis
		// repeats a step every 0.4 s of real time.
		if(navH==0 && navV==0)
		{
	        lastNavegateTime=0; 
		}
		else if(Time.realtimeSinceStartup-lastNavegateTime>NAVEGATE_WAIT_TIME)
		{
		  	lastNavegateTime=Time.realtimeSinceStartup;
			Vector2 changedCoordinate=buttonSelectedCoordinate;
			
	
			if(navH>0)
			{
				changedCoordinate.x++;
				buttonChanged=true;
			}
			else if(navH<0)
			{
				changedCoordinate.x--;
				buttonChanged=true;
			}
			
			// A negative vertical axis moves down a row (y grows) and a positive one moves up.
			if(navV<0)					
			{
				changedCoordinate.y++;
				buttonChanged=true; 
			}
			else if(navV>0)
			{
				changedCoordinate.y--;
				buttonChanged=true;
			}
			
			int changedMenuIndex=this.selectedMenuIndex;
			
			// Stepping left past column 0 goes to the last column of the previous group. For
			// example, group 2 at x 0 becomes group 1 at x 4. In the first group it stays at
			// column 0.
			if(changedCoordinate.x<0)
			{
				// volta um indice de maneira circular
				// limita no mínimo e volta ao máximo
				if(selectedMenuIndex>0)
				{
					changedMenuIndex--;
					changedCoordinate.x=COLUMNS_MAXINDEX;
				}
				else
				{
					changedCoordinate.x=0;
				}
			}
			else if(changedCoordinate.x>COLUMNS_MAXINDEX)
			{
				// totalIndices is the last valid group index; in that group, moving right past
				// column 4 stays at column 4.
				int totalIndices=followObjects.Count-1;
				// avança um indice de maneira circular
				// limita ao máximo e volta ao minimo
				if(selectedMenuIndex>=totalIndices)
				{
					changedCoordinate.x=COLUMNS_MAXINDEX; // volta ao ultimo
				}
				else
				{
					changedMenuIndex++;
					changedCoordinate.x=0;
				}			
			}
			
			// Rows do not wrap; y is clamped to 0..2.
			if(changedCoordinate.y<0)
			{
				changedCoordinate.y=0;
			}
			else if(changedCoordinate.y>ROWS_MAXINDEX)
			{
				changedCoordinate.y=ROWS_MAXINDEX;
			}
			
			if(buttonChanged)
			{
				// Only cells that exist in the group's rows are selected, so a short row or group
				// keeps the previous marker position.
				SelectThisButton(changedMenuIndex,changedCoordinate);
			}
			
		}
		
		
		// ok/start are read on release, and only in frames where navigation did not move the
		// selection.
		if(!buttonChanged)
		{	
			if(Input.GetButtonUp("ok") || Input.GetButtonUp("start"))
			{
				if(null!=selectedButton)
					selectedButton.ProcessOpenLevelItent();
			}
			
		}

	
	}
	
	protected override void OnIndexChange ()
	{
	}
	
	private LevelButton FindLevelButton(LevelKey key, ref Vector2 buttonCoordenate)
	{
		LevelButton foundButton=null;		
 	    // Builds the group dictionary on demand if it has not been filled yet.
 	    if(null==levels.levelGroupsDic || levels.levelGroupsDic.Count==0) {
				levels.LoadReferences();
		}
		
      	MenuLevels menuLevel=null;
	
		if(levels.levelGroupsDic.TryGetValue(Convert.ToInt32(key.groupID),out menuLevel))
		{
			int rowsCount=menuLevel.buttonsRows.Count;
			int columnsCount=0;
			List<LevelButton> currentRow;
			
			// The foundButton==null condition ends the row loop after the inner break, and the
			// coordinate is stored as (column, row).
			for(int rowIndex=0; foundButton==null && rowIndex<rowsCount; rowIndex++)
			{
				currentRow=menuLevel.buttonsRows[rowIndex];
				columnsCount=currentRow.Count;
				LevelButton button;
				for(int colIndex=0; foundButton==null && colIndex<columnsCount; colIndex++)
				{
					button=currentRow[colIndex];
					if(button.levelID==key.levelID)
					{
						foundButton=button;
						buttonCoordenate.y=rowIndex;
						buttonCoordenate.x=colIndex;
						break;
					}
				}
			}
			
		}
		
		return foundButton;
	}
	
	
	private void StartFocusOnLevel(LevelKey key)
	{
					
		Vector2 coord=new Vector2(0,0);
		LevelButton foundButton=this.FindLevelButton(key, ref coord);
		
		if(foundButton!=null)
		{
			if(focusOnButton!=null)
			{
				// The marker is moved and the selection recorded only when focusOnButton is
				// assigned.
				focusOnButton.gameObject.transform.position=foundButton.gameObject.transform.position;
				buttonSelectedCoordinate=coord;
				
				this.selectedButton=foundButton;
			}
		}
		else
		{
			
			MenuLevels menuLevel=null;
			try
			{
				// If the button is not found, the group is taken by groupIndex and
				// OnWaitedMenuLevelsLoaded will try the focus again once that group reports that
				// it has loaded.
				menuLevel=levels.levelGroups[key.groupIndex];
				
				menuLevel.OnMenuLevelsLoaded+=new MenuLevels.OnMenuLevelsLoadedEventHandler(OnWaitedMenuLevelsLoaded);
			}
			catch(System.Exception ex)
			{
				GameData.Tracer.Write("FALHA na CameraMenuChapter1 no contorno [focus on last level]");
			}
			
		}
		
		// Restarts the navigation timer, so an axis held at this moment moves nothing for the next
		// 0.4 s.
		this.lastNavegateTime=Time.realtimeSinceStartup;
	
	}
	
	private void SelectThisButton(int groupIndex, Vector2 buttonCoordinate)
	{
		int x=Convert.ToInt32(buttonCoordinate.x);
		int y=Convert.ToInt32(buttonCoordinate.y);
		
		try
		{			
			// The group index is set before the bounds checks, so the camera moves to the group
			// even when the cell is missing.
			this.selectedMenuIndex=groupIndex;
			MenuLevels menuLevel=levels.levelGroups[groupIndex];
			
			if(y<menuLevel.buttonsRows.Count)
			{
				List<LevelButton> rowRewards=menuLevel.buttonsRows[y];
				if(x<rowRewards.Count)
				{
					LevelButton newSelection=rowRewards[x];
					focusOnButton.gameObject.transform.position=newSelection.gameObject.transform.position;
					buttonSelectedCoordinate=buttonCoordinate;
					
					this.selectedButton=newSelection;
				}
			}
			
		}
		catch(System.Exception ex)
		{
			GameData.Tracer.Write(String.Format("Erro ao selecionar um level, linha[{0}], coluna[{1}]", y,x));
		}
		
	}
}
