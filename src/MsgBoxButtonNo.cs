/*
 * On a filtered touch, raises OnNo on the box and then hides it.
 */
using UnityEngine;

public class MsgBoxButtonNo : MsgBoxButton
{

    public override void TouchingFiltered(TouchInfo touch)
    {
        if (null != msgBox)
        {
            msgBox.Trigger_OnNo();
            msgBox.Hide();
        }
    }
}
