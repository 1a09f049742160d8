using UnityEngine;
using AlnoRo.Actions;

/// <summary>
/// This behavior extend the ActionsExecutioner and should execute the action when some event happens
/// </summary>
public class ExecuteOnJoystickFirstUsage : ActionsExecutioner
{
    // Use this for initialization
    void Awake()
    {
        GameEvents.instance.OnJoystickFirstUsage += OnJoystickFirstUsage;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnJoystickFirstUsage -= OnJoystickFirstUsage;
    }

    void OnJoystickFirstUsage(IJoystick joyistick)
    {
        Debug.Log("OnJoystickFirstUsage");
        // This runs on every joystick's first use, so with two players it can run twice.
        base.ExecuteActions();
    }



}
