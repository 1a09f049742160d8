/*
 * Pauses by raising the pause event and/or setting Time.timeScale to 0; ticking
 * restoreTimeScaleNow, even in the editor, sets the time scale back to 1 on the next Update.
 */
using UnityEngine;

[ExecuteInEditMode] //para checar mudanca no editor...
public class PauseGameAction : ActionGeneric
{
    public bool manipulateTimeScale;
    public bool eventPause;
    public bool restoreTimeScaleNow;

    public override void Execute()
    {
        if (eventPause)
        {
            GameEvents.instance.Trigger_OnPauseRequired();
        }

        if (manipulateTimeScale)
        {
            Time.timeScale = 0;
        }
    }


    void Update()
    {
        if (restoreTimeScaleNow)
        {
            restoreTimeScaleNow = false;
            Time.timeScale = 1;
        }
    }
}
