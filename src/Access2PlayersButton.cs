/*
 * Button that records the two-player module as touched in the saved already-done list, plays its
 * audio if it has one, then runs the base buy-module action. The same path runs from a touch or
 * from a keyboard key polled each frame, and eventType chooses whether key down, held or up
 * triggers it.
 */
using UnityEngine;
using Geek.Keys;

public class Access2PlayersButton : BuyModuleButton
{
    public KeyCode key = KeyCode.Return;
    public KeyEventType eventType = KeyEventType.Keep;

	protected override void Start ()
	{
		base.Start();
	}//fim do metodo
	
	public override void TouchingFiltered (TouchInfo touch)
	{
	    this.ButtonAction();
	}
	
    protected override void ButtonAction()
    {
        // The flag is set and saved only the first time, so later presses do not write the list
        // again.
        if (!GameData.alreadyDone.Has("TOUCH_MODULE_2PLAYERS"))
        {
            GameData.alreadyDone.Set("TOUCH_MODULE_2PLAYERS");
            GameData.SaveAlreadyList();
        }

        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
        
        base.ButtonAction();
    }

    void Update()
    {
        switch (this.eventType)
        {
            case KeyEventType.Down :
                if(Input.GetKeyDown(key))
                {
                    this.ButtonAction();
                }
                break;
            // Keep is the default and fires on every frame the key is held, so ButtonAction can
            // run many times during one press.
            case KeyEventType.Keep:
                if(Input.GetKey(key))
                {
                    this.ButtonAction();
                }
                break;
            case KeyEventType.Up:
                if(Input.GetKeyUp(key))
                {
                    this.ButtonAction();
                }
                break;
        }
    }
}//fim da classe
