/*
 * A chapter entry in the chapter menu that shows how many objectives are completed in its chapter
 * and runs its configured actions when tapped briefly. Start throws if chapterID or textPoints is
 * missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterButton : TouchableObject {
	
	public GameModule module=GameModule.SinglePlayer;
	
	public int chapterID;
	public bool ignoreTouches;
	
	public enum ShowRecordStyleEnum { Style1Total=0, Style2Percent=1 };
	
	public ShowRecordStyleEnum showRecordStyle=ShowRecordStyleEnum.Style1Total;
	
	public TextMesh textPoints;
	
	public int customMaxPoints=135;
	
	private float touchBeganTime;
	public float touchBeganEndInterval=0.5f;
	
	public AudioSource audioOnTouch;
	
	public List<ActionGeneric> actions=new List<ActionGeneric>();
	
	public IWorker waitThisWorker;
	
	public string storyLevelName=string.Empty;
	// Use this for initialization
	void Start () {
		if(chapterID==0)
			throw new UnityException("No [ChapterButton] precisa definir o [chapterID]");
		
		if(null==textPoints)
			throw new UnityException("No [ChapterButton] precisa definir o [textPoints]");
		
		this.ShowChapterPoints();
		
	}
	
	
	public void ShowChapterPoints()
	{
		// The score is read while GameData is locked, and finally unlocks it even if the read
		// throws.
		GameData.Lock();
		try
		{
			ChapterInfo chapterInfo= GameData.playerScoreFor(module).getChapterInfo(chapterID);
			int pointsCount=chapterInfo.getObjectivesCompletedCount();
			
			if(this.showRecordStyle==ShowRecordStyleEnum.Style1Total)
			{
				// A customMaxPoints of 0 or less falls back to 135, so the text reads like
				// "42/135".
				this.textPoints.text=string.Format("{0}/{1}",pointsCount, (this.customMaxPoints>0)?customMaxPoints.ToString() : 135.ToString() );
			}
			else if(this.showRecordStyle==ShowRecordStyleEnum.Style2Percent)
			{
				// Share of the max points; integer truncation rounds down.
				int percent=(int)(100*(pointsCount/(((this.customMaxPoints>0)?customMaxPoints:135)*1.0f)));
				this.textPoints.text=string.Format("{0}%",percent);
				
			}
			
		}
		finally
		{
			GameData.Unlock();
		}
		
	}
	
	public string GetChapterSceneName()
	{
		return GameRules.Names.GetChapterSceneName(module, chapterID);
	}
	
	private void ExecuteActions()
	{
		foreach(ActionGeneric action in this.actions)
		{
			action.Execute();
		}
		
	}
	
	public override void Touching(TouchInfo touch)
	{
		if(ignoreTouches)
			return;

		// Touches are dropped while the waited worker is moving and not yet almost done.
		if(null!=this.waitThisWorker && this.waitThisWorker.IsWorkingNow() && !this.waitThisWorker.IsWorkingNow_AlmostDone())
			return;
	
		if(touch.phase==TouchPhase.Began)
		{
			this.touchBeganTime=Time.realtimeSinceStartup;
		}
		else if(touch.phase==TouchPhase.Ended)
		{
			// A touch counts only if it is released within touchBeganEndInterval (0.5 s) of its
			// start, so longer presses run nothing.
			if(Time.realtimeSinceStartup-this.touchBeganTime<=this.touchBeganEndInterval)
			{
				if(audioOnTouch!=null)
					audioOnTouch.Play();
				
				ExecuteActions();
			}
		}
	}
		
}
