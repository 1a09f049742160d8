/*
 * Base for dialog buttons; MsgBox.Start sets msgBox, which is hidden from the Inspector.
 */
using UnityEngine;

public abstract class MsgBoxButton : TouchablePhaseFiltered
{

    [HideInInspector]
    public MsgBox msgBox;

}
