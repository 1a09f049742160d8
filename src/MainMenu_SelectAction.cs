/*
 * Action that switches the referenced MainMenu_MenuSelector to selectThis when executed; Awake
 * throws if no selector is set.
 */
using UnityEngine;

public class MainMenu_SelectAction : ActionGeneric {
	
	public MainMenu_MenuSelector menuSelector;
	public MainMenuFlags.MenuIndex selectThis;
		
	private void Awake()
	{
		if(null == menuSelector)
			throw new UnityException("Em [MainMenu_SelectAction], setar o [menuSelector], em [" + this.gameObject.name + "]");
	}
	
	public override void Execute ()
	{
		menuSelector.SelectNow(selectThis);
	}//fim do metodo
}
