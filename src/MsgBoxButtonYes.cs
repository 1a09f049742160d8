/*
 * On a filtered touch, raises OnYes on the box and then hides it.
 */
using UnityEngine;

public class MsgBoxButtonYes : MsgBoxButton
{

    public override void TouchingFiltered(TouchInfo touch)
    {
        if (null != msgBox)
        {
            msgBox.Trigger_OnYes();
            msgBox.Hide();
        }
    }
}
