using UnityEngine;

/// <summary>
/// The driver: the joysticks and the AutoPilot command it, and it passes each command to its
/// vehicle. Every command is ignored while it has no vehicle.
/// </summary>
public class Pilot : MonoBehaviour
{
	[Tooltip("Objeto seguido pelas cameras e pelo monitor de movimento")]
	public GameObject memberHead;

	[Tooltip("Ponto do personagem que deve ficar sobre o acento do veiculo")]
	public GameObject sitPointReference;

	public Vehicle vehicle;

	public PilotSituation situacaoFisica = new PilotSituation();

	protected bool _isUnconcious;

	public bool IsUnconcious
	{
		get
		{
			return _isUnconcious;
		}
	}

	public void SetVehicle(Vehicle vehicle)
	{
		this.vehicle = vehicle;

		// The physic state of the members starts watching the seat.
		PilotPhysicState physicState = this.GetComponentInChildren<PilotPhysicState>();
		if(null != vehicle && null != physicState)
		{
			physicState.OnStargHoldingVehicle();
		}
	}

	public IVehicleInfo getVehicleInfo()
	{
		return this.vehicle;
	}

	/// <summary>
	/// True when obj is one of this pilot's body parts.
	/// </summary>
	public bool IsMyMember(GameObject obj)
	{
		if(null == obj)
		{
			return false;
		}

		if(obj == this.memberHead)
		{
			return true;
		}

		CharacterMember member = obj.GetComponent<CharacterMember>();
		return null != member && member.pilot == this;
	}

	#region driving

	public virtual void GearOnAhead()
	{
		if(null != this.vehicle)
		{
			this.vehicle.GearOnAhead();
		}
	}

	public virtual void GearOnReverse()
	{
		if(null != this.vehicle)
		{
			this.vehicle.GearOnReverse();
		}
	}

	public virtual void GearFree()
	{
		if(null != this.vehicle)
		{
			this.vehicle.GearFree();
		}
	}

	public virtual void Accelerate(float factor)
	{
		if(null != this.vehicle)
		{
			this.vehicle.Accelerate(factor);
		}
	}

	public virtual void Brake()
	{
		if(null != this.vehicle)
		{
			this.vehicle.Brake();
		}
	}

	public void ReleaseBrake()
	{
		if(null != this.vehicle)
		{
			this.vehicle.ReleaseBrake();
		}
	}

	public void HandBrake()
	{
		if(null != this.vehicle)
		{
			this.vehicle.HandBrake();
		}
	}

	public void ReleaseHandBrake()
	{
		if(null != this.vehicle)
		{
			this.vehicle.ReleaseHandBrake();
		}
	}

	public void Turbo()
	{
		if(null != this.vehicle)
		{
			this.vehicle.Turbo();
		}
	}

	public void DoorAction()
	{
		if(null != this.vehicle)
		{
			this.vehicle.DoorAction();
		}
	}

	public void ToggleLights()
	{
		if(null != this.vehicle)
		{
			this.vehicle.ToggleLights();
		}
	}

	public void Horn()
	{
		if(null != this.vehicle)
		{
			this.vehicle.Horn();
		}
	}

	#endregion

	public void HappyAction()
	{
		// Only an animation of the character; nothing in the game reacts to it.
	}

	/// <summary>
	/// One command of the PilotAction vocabulary; the driving ones follow the same sequences as the
	/// joystick. The AutoPilot calls it every frame with its continueAction.
	/// </summary>
	public void SetAction(PilotAction action)
	{
		switch(action)
		{
		case PilotAction.GearFree:
			this.ReleaseBrake();
			this.GearFree();
			this.Accelerate(0f);
			break;
		case PilotAction.Accelerate:
			this.ReleaseBrake();
			this.GearOnAhead();
			this.Accelerate(1f);
			break;
		case PilotAction.Brake:
			this.GearFree();
			this.Brake();
			this.Accelerate(0f);
			break;
		case PilotAction.Reverse:
			this.ReleaseBrake();
			this.GearOnReverse();
			this.Accelerate(1f);
			break;
		case PilotAction.Turbo:
			this.Turbo();
			break;
		case PilotAction.Horn:
			this.Horn();
			break;
		case PilotAction.OpenBackDoor:
			if(null != this.vehicle) { this.vehicle.OpenBackDoor(); }
			break;
		case PilotAction.CloseBackDoor:
			if(null != this.vehicle) { this.vehicle.CloseBackDoor(); }
			break;
		case PilotAction.ReleaseCar:
			if(null != this.vehicle) { this.vehicle.FreeHandBrake(); }
			break;
		case PilotAction.Sleep:
			// Asleep, the pilot no longer operates buttons (BackDoorButton, CorrenteGuinchoBotao).
			this._isUnconcious = true;
			break;
		case PilotAction.LightsOn:
			if(null != this.vehicle) { this.vehicle.LightsOn(); }
			break;
		case PilotAction.LightsOff:
			if(null != this.vehicle) { this.vehicle.LightsOff(); }
			break;
		}
	}
}
