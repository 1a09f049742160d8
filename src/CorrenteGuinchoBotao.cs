/*
 * Touch button that releases a chain or winch. A touch must begin after the cooldown and come from
 * a conscious pilot who is near enough. When it does, the male coupler attached to the configured
 * female coupler is decoupled. Awake refuses to run without both references.
 */
using UnityEngine;

public class CorrenteGuinchoBotao : TouchableObject
{
    public string Desc = "Ao tocar, desengata a corrente/guincho";

    public GameObject chainRoot;
    public CouplerFemale couplerFemaleDecouple;
    
    public float maxDistancePilot = 10f;
    public float lastTouchTime = 0f;
    public float minIntervalInoperate = 0.4f;

    /// <summary>
    /// True only when more than minIntervalInoperate real seconds have passed since the last
    /// accepted touch. With 0.4 and a last touch at 1.0, a touch at 1.3 is ignored and one at 1.5
    /// passes.
    /// </summary>
    private bool IsTimeToExecute
    {
        get
        {
            return ((Time.realtimeSinceStartup - this.lastTouchTime) > this.minIntervalInoperate);
        }
    }

    #region INITIALIZAÇÃO E DEBUG
    override protected void Awake()
    {
        base.Awake();
        this.Validations();
    }

    void OnEnable()
    {
    }

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

    private void Validations()
    {
        if (null == this.chainRoot)
        {
            throw new UnityException("Falta o [chainRoot] no [Botao da corrente]");
        }

        if (null == this.couplerFemaleDecouple)
        {
            throw new UnityException("Falta o [pino femea] no [Botao da corrente]");
        }
    }

    #endregion

    #region GENERIC CHECK ENABLE

    private bool IsThisPlayerEnableToInteractTheObject(PlayerNumber playerNumber)
    {
        Pilot myDetailsPilot = GameFlags.LevelController.GetPlayerDetails(playerNumber).pilot;
        return this.IsPilotEnableToInteractTheObject(myDetailsPilot);
    }

    /// <summary>
    /// Distance runs from the pilot's head to this object, and a distance exactly equal to
    /// maxDistancePilot still counts.
    /// </summary>
    private bool IsPilotEnableToInteractTheObject(Pilot pilot)
    {
        if (! pilot.IsUnconcious)
        {
            if (Vector3.Distance(pilot.memberHead.transform.position, this.gameObject.transform.position) <= this.maxDistancePilot)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    override public void Touching(TouchInfo touch)
    {
        try
        {
            if ((touch.phase == TouchPhase.Began) && this.IsTimeToExecute)
            {
                // The cooldown restarts before the player check, so a touch refused for a distant
                // or unconscious pilot also blocks other touches for the interval.
                this.lastTouchTime = Time.realtimeSinceStartup;
                if (this.IsThisPlayerEnableToInteractTheObject(touch.playerNumber))
                {
                    this.ExecuteDecoupleLogic();
                }
            }
        }
        catch (System.Exception)
        {
            // Any exception during a touch, such as missing player details, switches this
            // component off.
            this.enabled = false;
        }
    }

	private void ExecuteDecoupleLogic()
	{
		// Nothing happens when the female coupler holds no male.
		CouplerMale male = this.couplerFemaleDecouple.otherCoupler;
		if (male != null)
		{
			male.Decouple();
		}
	}
}
