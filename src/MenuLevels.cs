/*
 * Holds one group of level buttons for a chapter in up to three inspector rows, together with the
 * groupID and owning ChapterLevels that LevelButton uses to build level names. Awake gathers the
 * rows into buttonsRows, then checks that chapter and groupID are set and throws if either is
 * missing.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuLevels : MonoBehaviour {
	
	//=========================================================
	// PUBLIC
	//=========================================================
	public string groupID;
	public ChapterLevels chapter;
	public List<LevelButton> buttonsRow1 = new List<LevelButton>();
	public List<LevelButton> buttonsRow2 = new List<LevelButton>();
	public List<LevelButton> buttonsRow3 = new List<LevelButton>();
	
	//=========================================================
	// PRIVATE
	//=========================================================
	[HideInInspector()]
	public List<List<LevelButton>> buttonsRows = new List<List<LevelButton>>();
	
	//=========================================================
	// EVENTS
	//=========================================================
	public delegate void OnMenuLevelsLoadedEventHandler();
	public event OnMenuLevelsLoadedEventHandler OnMenuLevelsLoaded;
	
	//=========================================================
	// MODULE
	//=========================================================
	private void Awake()
	{
		LoadReferences();
		Validations();
	}
	
	private void LoadReferences()
	{
		// Cleared first so that the list holds exactly the three rows, in order.
		buttonsRows.Clear();
		
		buttonsRows.Add (this.buttonsRow1);
		buttonsRows.Add (this.buttonsRow2);
		buttonsRows.Add (this.buttonsRow3);
		
		// The event fires only if some row has a button. Because this runs in Awake, only handlers
		// already subscribed at that moment are called.
		if(buttonsRow1.Count > 0 || buttonsRow2.Count > 0 || buttonsRow3.Count > 0)
		{
			if(OnMenuLevelsLoaded != null)
				OnMenuLevelsLoaded();
		}
	}
	
	private void Validations()
	{
		if(null == chapter)
		{
			throw new UnityException("O GameObject parent do [MenuLevels] precisa ter um [ChapterLevels]");
		}
		
		if(string.IsNullOrEmpty(groupID))
		{
			throw new UnityException("No [MenuLevels] e preciso preencher o [groupID]");
		}
	}
}//fim da classe
