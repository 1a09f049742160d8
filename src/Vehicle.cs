/*
 * Implements the vehicle control interface by forwarding start, acceleration, gear and turbo
 * commands to an optional motor, and by driving the lights and back door through the chassi. It
 * handles two brakes: a service brake that ramps a zero-speed hinge motor on the listed wheels,
 * and a hand brake that freezes wheel rotation. When OnBreak reports the motor's object, the motor
 * reference is dropped, motor commands become no-ops and braking falls back to the hand brake. It
 * also gives the pilot the body, hold point and seat position to attach to.
 */
using TelleVia.Entities.Joystick;
using UnityEngine;
using System.Collections.Generic;

public class Vehicle : IVehicle, IVehicleInfo
{
	public IMotor motor;

	public Rigidbody2D chassiBody;
	public Chassi chassi;

	public float brakeResponse;
	public float brakeTorque;

    public Wheel wheelBack;
    public Wheel wheelFront;
	public List<HingeJoint2D> brakeWheels = new List<HingeJoint2D>();

	[HideInInspector]
	public AudioSource hornEffect;

	[Tooltip("Opcional\nPara exibir botoes de forma diferente do padrao.\nUsado no carrinho de minerio")]
	public VehicleCustomButtons customButtons;

	public bool flagBraking;

	public bool flagHandBraking;
	/// <summary>
	/// When true, Start pulls the hand brake so the vehicle begins held.
	/// </summary>
	public bool HandBrakeStartPulled = true;
	public List<Rigidbody2D> handBrakeWheels = new List<Rigidbody2D>();

	[Tooltip("Coordenata locao onde o piloto vai segurar.\nrelacionada ao holdBody acima")]
	public Vector2 holdPoint = new Vector2 (0.30f, 1f);
	
	
	/// <summary>
	/// Brake ramp state; previousBrakeFactor lets Brake skip rewriting the joint motors when the
	/// factor has not changed.
	/// </summary>
	float currentBrakeFactor;
	float previousBrakeFactor;
	
	public float cameraPositionZ_ToShowVehicle = -6f;
	
	/// <summary>
	/// Filled by SetNewPart and handed out by reference through getNewParts.
	/// </summary>
	protected List<VehiclePart> newParts = new List<VehiclePart>();
	
	public override void FreeHandBrake ()
	{
		_HandBrake(false);
	}

	void Start()
	{
		if(HandBrakeStartPulled)
		{
			_HandBrake(true);
		}
	}

	public void SetNewPart(VehiclePart newPart)
	{
		newParts.Add(newPart);
	}
	
	public List<VehiclePart> getNewParts()
	{
		return this.newParts;
	}
		
	public override bool IsReady
	{
		get
		{
			// False once the motor reference has been dropped after breaking.
			return null != this.motor && this.motor.IsReady;
		}
	}
	
	public override void TurnOn ()
	{
		if(null != this.motor)
		{
			this.motor.MotorStart();
		}
	}

	public override void Horn ()
	{
		if(null != this.hornEffect)
		{
			this.hornEffect.Play ();
		}
	}

	public override void ToggleLights ()
	{
		if(null != this.chassi.farol)
		{
			this.chassi.farol.Toggle();
		}
		
		if(null != this.chassi.frontLight )
		{
			this.chassi.frontLight.Toggle();
		}
	}

	public override void LightsOn ()
	{
		if(null != this.chassi.farol)
		{
			this.chassi.farol.TurnOn();
		}
		
		if(null != this.chassi.frontLight )
		{
			this.chassi.frontLight.TurnOn();
		}
	}

	public override void LightsOff ()
	{
		if(null != this.chassi.farol)
		{
			this.chassi.farol.TurnOff();
		}
		
		if(null != this.chassi.frontLight )
		{
			this.chassi.frontLight.TurnOff();
		}
	}

	public override void OpenBackDoor ()
	{
		if(null != this.chassi && null != this.chassi.backDoor )
		{
			this.chassi.backDoor.Open();
		}
	}

	public override void CloseBackDoor ()
	{
		if(null != this.chassi && null != this.chassi.backDoor )
		{
			this.chassi.backDoor.Close();
		}
	}

	public override void DoorAction ()
	{
		if(null != this.chassi && null != this.chassi.backDoor )
		{
			this.chassi.backDoor.Change();
		}
	}
	
	public override void Accelerate (float factor)
	{
		if(null != this.motor)
		{
			this.motor.Accelerate(factor);
		}
	}

	public override void GearOnAhead ()
	{
		if(null != this.motor)
		{
			this.motor.GearOnAhead();
		}
	}

	public override void GearOnReverse ()
	{
		if(null != this.motor)
		{
			this.motor.GearOnReverse();
		}
	}
	
	public override void Brake ()
	{
		if(null != this.motor)
		{
			// Called repeatedly while braking, the factor eases toward 1. With brakeResponse 5 and
			// a 0.02 s frame, t is 0.1, giving 0.1, 0.19, 0.271 and so on; the torque is
			// brakeTorque times that factor.
			currentBrakeFactor = Mathf.Lerp(currentBrakeFactor, 1f, Time.deltaTime * brakeResponse );
			
			if(previousBrakeFactor != currentBrakeFactor)
			{
				previousBrakeFactor = currentBrakeFactor;
				
				foreach( HingeJoint2D wheel in this.brakeWheels)
				{
					// JointMotor2D is a struct, so it is edited as a copy and written back; a
					// speed of 0 with a torque limit resists wheel spin.
					JointMotor2D motor = wheel.motor;
					
					motor.motorSpeed = 0;
					
					motor.maxMotorTorque = brakeTorque * currentBrakeFactor;
					
					wheel.motor = motor;
					
					wheel.useMotor = true;
				}
			}
		}
		else
		{
			// Without a motor the wheels are frozen instead of ramped.
			this._HandBrake(true);
		}

		flagBraking = true;

		if(null != this.chassi)
		{
			this.chassi.SetBrakeLight(true);
		}
	}

	public override IMotorStatus getMotorStatusReference ()
	{
		return this.motor != null ? this.motor as IMotorStatus : null;
	}


	public override void GearFree ()
	{
		if(null != this.motor)
		{
			this.motor.GearFree();
		}
	}
	
	public override void Turbo ()
	{
		if(null != this.motor)
		{
			this.motor.Turbo();
		}
	}
	
	public override void OnBreak (GameObject objectBroken)
	{
		// Clearing this reference is what makes later motor calls skip and makes Brake use the
		// hand brake.
		if((null != this.motor) && (objectBroken == this.motor.gameObject))
		{
			this.motor = null;
		}
	}
	
	public override void ReleaseBrake ()
	{
		// Joint motors are switched off only if the service brake was applied. The hand brake is
		// always released, so ReleaseBrake also frees a brake pulled at start or with HandBrake.
		if(flagBraking)
		{
			foreach( HingeJoint2D wheel in this.brakeWheels )
			{
				wheel.useMotor = false;
			}
			
			flagBraking = false;
			
			currentBrakeFactor = 0f;
			previousBrakeFactor = 0f;
		}

		this._HandBrake(false);

		if(null != this.chassi)
		{
			this.chassi.SetBrakeLight(false);
		}
	}
	
	public override void HandBrake ()
	{
		this._HandBrake(true);
	}
	
	public override void ReleaseHandBrake ()
	{
		this._HandBrake(false);
	}
	
	/// <summary>
	/// Freeze / unfreeze the hand brake wheels
	/// </summary>
	/// <param name="pull">flag true = Pull handBrake; false release hand brake wheels</param>
	private void _HandBrake(bool pull)
	{
		// Acts only on a change of state, so repeated pulls do not notify the motor again.
		if( flagHandBraking != pull )
		{
			foreach( Rigidbody2D wheel in this.handBrakeWheels )
			{
				wheel.freezeRotation = pull;
			}
			
			flagHandBraking = pull;

			if(null != this.motor)
			{
				this.motor.InformAxisBlocked(pull);
			}
		}
	}

	public override Vector2 getControlPoint ()
	{
		// Prefers the chassi's hold point when it has a reference; otherwise uses the fixed
		// holdPoint, default (0.30, 1).
		if(null != chassi && null != chassi.HoldPointReference)
		{
			return chassi.GetHoldPoint();
		}
		else
		{
			return holdPoint;
		}
	}

	/// <summary>
	/// Limits are reported as off, and getHolderAngleLimits returns the full 0 to 359 range.
	/// </summary>
	public override bool getHolderUseAngleLimits ()
	{
		return false;
	}
	
	public override JointAngleLimits2D getHolderAngleLimits ()
	{
		return new JointAngleLimits2D(){max = 359, min = 0};
	}
	
	public override Rigidbody2D getBodyToPilotHold ()
	{
		return this.chassiBody;
	}
	
	public override Rigidbody2D getMainBody ()
	{
		return this.chassiBody;
	}

	public override Vector3 getAcentoWorldPosition ()
	{
		return this.chassi.sitPoint.transform.position;
	}

	public GameObject getMainObject ()
	{
		return this.chassiBody.gameObject;
	}

	public VehicleCustomButtons CustomButtons
	{
		get
		{
			return customButtons;
		}
	}
		
	public virtual bool hasReverse
	{
		get
		{
			return true;
		}
	}
	
	public virtual bool hasBrake
	{
		get
		{
			return true;
		}
	}
	
	public virtual bool hasAccelerator
	{
		get
		{
			return true;
		}
	}
}
