/*
 * A do-nothing motor: every command is ignored, it reports not ready, not broken and no turbo time
 * left, and TurboCount only stores what is set.
 */
using UnityEngine;

public class MotorEmpty : IMotor, IMotorStatus
{
    #region Implementation of IMotor

    public override void MotorStart()
    {
    }

    public override void MotorEnd()
    {
    }

    public override void Accelerate(float factorIntent)
    {
    }

    public override void GearFree()
    {
    }

    public override void GearOnAhead()
    {
    }

    public override void GearOnReverse()
    {
    }

    /// <summary>
    /// An auto-property: the value is kept, but the empty Turbo never uses it up.
    /// </summary>
    public override int TurboCount { get; set; }

    public override float TurboTimeLeft
    {
        get { return 0f; }
    }

    public override void Turbo()
    {
    }

    public override bool IsReady{get{return false;}}

    public override void BreakNow(float minTime, float maxTime)
    {
    }

    public override void OnBreak(GameObject objectBroken)
    {
    }

    public bool IsBroken{get{return false;}}

    public override void InformAxisBlocked(bool blocked)
    {
    }

    #endregion
}
