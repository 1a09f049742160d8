/*
 * Keeps one of several menu roots active in the main-menu scene and stores the choice in the
 * static MainMenuFlags.menuSelected, which keeps its value across scene loads. Awake indexes the
 * inspector list by menuID, deactivates every other menu and then selects the stored one.
 * SelectNow switches menus by running the old menu's pre-disable actions, then the new menu's
 * pre-enable and post-enable actions, and then its music.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MainMenuFlags
{
	public enum MenuIndex
	{
		Menu1_MainMenu = 0,
		Menu2_ChaptersMenu = 1,
		Menu3_Chapter1 = 2,
		Menu4_Chapter2 = 3
	}
	
	public static MenuIndex menuSelected = MenuIndex.Menu1_MainMenu;
}

public class MainMenu_MenuSelector : MonoBehaviour 
{	
	[System.Serializable]
	public class MenuProperties {
		public string Observacao = string.Empty;
		public MainMenuFlags.MenuIndex menuID;
		public GameObject rootObject;
		public AudioSource audioSource;
		public List<ActionGeneric> preEnableActions = new List<ActionGeneric>();
		public List<ActionGeneric> postEnableActions = new List<ActionGeneric>();
		public List<ActionGeneric> preDisableActions = new List<ActionGeneric>();
	}
	
	// Select the last [MenuIndex] used or use the [menuID [0] if not exist any reference			
	public List<MenuProperties> menus = new List<MenuProperties>();	
	private Dictionary<MainMenuFlags.MenuIndex, MenuProperties> _menusDic = new Dictionary<MainMenuFlags.MenuIndex, MenuProperties>();	
	private MenuProperties _currentMenu;
	
	private void LoadDictionary()
	{
		foreach(MenuProperties obj in menus)
		{
			// A later entry with the same menuID replaces an earlier one.
			_menusDic[obj.menuID] = obj;
		}
	}
	
	private void Awake () 
	{
		LoadDictionary();
		Awake_DisableAllUnselectedMenus();
		SelectNow(MainMenuFlags.menuSelected);		
	}
	
	/// <summary>
	/// Change to menu
	/// </summary>
	/// <param name='menuID'>
	/// the menu to change
	/// </param>
	public void SelectNow(MainMenuFlags.MenuIndex menuID)
	{
		MenuProperties newMenu = null;
		// An ID with no entry is ignored, and the current menu stays.
		if(_menusDic.TryGetValue(menuID, out newMenu))
		{
			ChangeToMenu(newMenu);
		}
	}
	
	private void ChangeToMenu(MenuProperties newMenu)
	{				
		bool sameAudio = true;
		if(null != _currentMenu)
		{
			// sameAudio is true when the old menu has no source or the two sources differ; then
			// the old music stops and the new one plays. A shared source keeps playing without
			// interruption. With no current menu it stays true, so the new music plays.
			sameAudio = 	(_currentMenu.audioSource == null) ||
							(_currentMenu.audioSource != newMenu.audioSource);
			
			if(sameAudio && null != _currentMenu.audioSource)
				_currentMenu.audioSource.Stop();
			
			ActionGeneric.ExecuteAll(_currentMenu.preDisableActions);
			_currentMenu.rootObject.SetActive(false);
		}
		
		ActionGeneric.ExecuteAll(newMenu.preEnableActions);
		newMenu.rootObject.SetActive(true);
		ActionGeneric.ExecuteAll(newMenu.postEnableActions);
		
		if(sameAudio){
			if(null != newMenu.audioSource)
				newMenu.audioSource.Play();
		}
		
		_currentMenu = newMenu;
		// Stored statically so that the next load of this scene reopens the same menu.
		MainMenuFlags.menuSelected = newMenu.menuID;
	}

	private void Awake_DisableAllUnselectedMenus()
	{
		foreach(MenuProperties obj in menus)
		{
			if(obj.menuID != MainMenuFlags.menuSelected)
			{
				if(null != obj.audioSource)
					obj.audioSource.Stop();
			
				obj.rootObject.SetActive(false);
			}
		}
	}
}
