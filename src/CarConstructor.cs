/*
 * Builds a 2D car from prefab parts in stages on top of VehicleConstructor. It keeps one version
 * string for each part slot, instantiates the chassis first, and hangs the wheels, glass, motor
 * and exhaust off its axes and plugs. SetVehicleParts may rewrite those version strings before
 * building, and an empty version means that part is not built. Phase 1 fills the shared `created`
 * record and the later phase methods read it, so phase 1 must run first and must have built a
 * chassis, because phase 6 and the final phase use it without a null check. The final phase wires
 * the motor, brakes and horn into the root Vehicle and only then enables it.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CarConstructor : VehicleConstructor
{
    /// <summary>
    /// When set, Start builds the car right away through CreateVehicle.
    /// </summary>
    public bool constructOnStart;
    public bool motorIsBroken;
    /// <summary>
    /// Only matters together with motorIsBroken: the motor is still broken at build time, but its
    /// disableOnBreak list is emptied first, so the break turns nothing off.
    /// </summary>
    public bool motorIsBrokenButFixed; // Quando a SUATA_QUEBRADA tem um conserto
    /// <summary>
    /// With this set, SetVehicleParts empties a slot whose available version is lower than the one
    /// configured here, instead of taking the lower version.
    /// </summary>
    public bool avaiableOrNothing;   //Sempre usar uma peca disponivel
    /// <summary>
    /// Copied onto the enabled state of the chassis balancer's Collider2D in phase 1, when both
    /// exist.
    /// </summary>
    public bool balancerCollider;

    public string partVersion_Chassi;
    public string partVersion_WheelBack;
    public string partVersion_WheelFront;
    public string partVersion_Motor;
    public string partVersion_Glass;
	public string partVersion_Escape;

    /// <summary>
    /// White counts as "leave untouched": phase 6 recolours only when a colour differs from white.
    /// </summary>
    public Color chassiColor = Color.white;
    public Color chassiChildrenColor = Color.white;

    /// <summary>
    /// Filled by phase 1. A slot stays null when its version was empty or its creation returned
    /// nothing.
    /// </summary>
    protected struct CreatedParts
    {
        public Chassi chassi;
        public Wheel wheelFront;
        public Wheel wheelBack;
        public CarPart motor;
        public CarPart glass;
        public Escape escape;

    }
    protected CreatedParts created = new CreatedParts();

    protected CarConstructor()
    {
    }
	// Use this for initialization
	protected override void Start () {
        base.Start();

        if(constructOnStart)
        {
            CreateVehicle();
        }
	
	}
	
	// Update is called once per frame
	protected override void Update () {
        base.Update();
	}

    // Part versions are whole numbers kept as text: the longer one is the higher ("10" > "9").
    protected static int CompareVersions(string a, string b)
    {
        // Null becomes empty, so a missing version ranks below any other. Example: ("10","9")
        // compares lengths 2 and 1 and gives a positive result. ("12","09") has equal lengths, so
        // it falls to the ordinal compare and is positive because '1' > '0'.
        a = a ?? string.Empty;
        b = b ?? string.Empty;
        return a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
    }

    //Com base nas partes disponiveis, imagina quais combinacoes podemos criar
    public override void SetVehicleParts(Dictionary<PartType, AvailablePartInfo> customParts)
    {
        // A custom car keeps every configured version untouched; only a pre-assembled car takes
        // its versions from customParts.
        if(this.IsCustom == false)
        {
            //Se nao for Custom, entao significa que o usuario pediu uma pre-montada.
            {
                // Slots whose PartType is absent from the dictionary keep their configured
                // version, and part types not listed in the switch change nothing.
                foreach(var c in customParts.Values)
                {
                    switch(c.partType)
                    {
                    // The chassis always takes the available version, with no avaiableOrNothing
                    // check.
                    case PartType.Chassi:
                        this.partVersion_Chassi = c.partVersion;
                        break;

                    // Example with avaiableOrNothing set and configured version "3": an available
                    // "2" compares lower, so the slot is emptied, while "3" or "5" replaces it.
                    // With the flag off, the available version is always taken, even a lower one.
                    case PartType.WheelF:
                        // An empty slot later skips that part in phase 1.
                        if(this.avaiableOrNothing && CompareVersions(c.partVersion, this.partVersion_WheelFront) < 0)
                        {
                            this.partVersion_WheelFront = string.Empty;
                        }
                        else
                        {
                            this.partVersion_WheelFront = c.partVersion;
                        }
                        break;
                    // The back wheel, glass, motor and exhaust below follow the same rule as the
                    // front wheel.
                    case PartType.WheelB:
                        if(this.avaiableOrNothing && CompareVersions(c.partVersion, this.partVersion_WheelBack) < 0)
                        {
                            this.partVersion_WheelBack = string.Empty;
                        }
                        else
                        {
                            this.partVersion_WheelBack = c.partVersion;
                        }
                        break;
                    case PartType.Glass:
                        if(this.avaiableOrNothing && CompareVersions(c.partVersion, this.partVersion_Glass) < 0)
                        {
                            this.partVersion_Glass = string.Empty;
                        }
                        else
                        {
                            this.partVersion_Glass = c.partVersion;
                        }
                        break;
                    case PartType.Motor:
                        if(this.avaiableOrNothing && CompareVersions(c.partVersion, this.partVersion_Motor) < 0)
                        {
                            this.partVersion_Motor = string.Empty;
                        }
                        else
                        {
                            this.partVersion_Motor = c.partVersion;
                        }
                        break;
					case PartType.Escape:
                        if(this.avaiableOrNothing && CompareVersions(c.partVersion, this.partVersion_Escape) < 0)
                        {
							this.partVersion_Escape = string.Empty;
                        }
                        else
                        {
                            this.partVersion_Escape = c.partVersion;
                        }
                        break;
                    }// switch
                }//foreach
            }
        }
    }


    protected override void CreationPhase1_InstanciateParts()
    {
        //Chassi eh primordial
        if( string.IsNullOrEmpty(this.partVersion_Chassi) == false)
        {
            // The root must carry a disabled Vehicle. Without a chassis version, nothing at all is
            // built and every created slot stays null.
            Vehicle vehicle = this.root_objectCreated.GetComponent<Vehicle>();
            if(vehicle == null) { throw new UnityException("O elemento ROOT do CARRO precisa ter o script VEHICLE"); }
            if (vehicle.enabled) { throw new UnityException("O script principal do CARRO deve estar DESABILITADO no PREFAB. Apos a criacao do veiculo, ele ser habilitado automaticamente"); }
            // The chassis sits at the root's position, and every other part is positioned from the
            // chassis's axes or plugs.
            Vector3 chassiPos = this.root_objectCreated.transform.position ;

            //Chassi
            GameObject obj_chassi = this.CreateVehiclePart(PartType.Chassi, this.partVersion_Chassi, chassiPos);
            if (null == obj_chassi) throw new UnityException("Nao foi possivel carregar o CHASSI. Confira o Prefab");
            this.created.chassi = obj_chassi.GetComponent<Chassi>();
            vehicle.chassi = this.created.chassi;

            // The balancer and its Collider2D are both optional; when either is missing,
            // balancerCollider has no effect.
            if (this.created.chassi.balancer != null &&
                this.created.chassi.balancer.GetComponent<Collider2D>() != null)
            {
                this.created.chassi.balancer.GetComponent<Collider2D>().enabled = this.balancerCollider;
            }

            //Rodas

            if (string.IsNullOrEmpty(this.partVersion_WheelFront) == false)
            {
                // Each wheel is created at its chassis axis. A failed creation leaves the slot
                // null rather than throwing, unlike the chassis.
                GameObject obj_wheelFront = this.CreateWheel(PartType.WheelF, this.partVersion_WheelFront, this.created.chassi.axisFront);
                if (null != obj_wheelFront) this.created.wheelFront = obj_wheelFront.GetComponent<Wheel>();
            }

            if (string.IsNullOrEmpty(this.partVersion_WheelBack) == false)
            {
                GameObject obj_wheelBack = this.CreateWheel(PartType.WheelB, this.partVersion_WheelBack, this.created.chassi.axisBack);
                if (null != obj_wheelBack) this.created.wheelBack = obj_wheelBack.GetComponent<Wheel>();
            }

            if (string.IsNullOrEmpty(this.partVersion_Glass) == false)
            {
                // Glass and motor attach to their chassis plugs through
                // CreatePart_FixedWith_HingeJoint.
                GameObject obj_glass = this.CreatePart_FixedWith_HingeJoint(PartType.Glass, this.partVersion_Glass, this.created.chassi, this.created.chassi.plug_MainGlass);
                if (null != obj_glass) this.created.glass = obj_glass.GetComponent<CarPart>();
            }

            if (string.IsNullOrEmpty(this.partVersion_Motor) == false)
            {
                GameObject obj_motor = this.CreatePart_FixedWith_HingeJoint(PartType.Motor, this.partVersion_Motor, this.created.chassi, this.created.chassi.plug_Motor);
                if (null != obj_motor) this.created.motor = obj_motor.GetComponent<CarPart>();
            }

            if(string.IsNullOrEmpty(this.partVersion_Escape) == false)
            {
                // Whatever CreateEscape returns is stored, null included; phase 3 hands it to the
                // motor only when it is non-null.
                this.created.escape = this.CreateEscape(this.partVersion_Escape, this.created.chassi);
            }
        }
    }

    protected override void CreationPhase3_SetupMotor()
    {
        //Ajustar as coisas do Motor
        if (null != this.created.motor)
        {
            GameObject obj_motor = this.created.motor.gameObject;
            // The motor part must carry a Motor component, since it is used below without a null
            // check.
            Motor motor = obj_motor.GetComponent<Motor>();

            //Estrada
            motor.Tractions.Clear();
            // Traction is rebuilt from scratch, rear wheel hinge first and then front. Each wheel
            // is added only if it exists and the chassis enables traction on that axle.
            if (null != this.created.wheelBack && this.created.chassi.traction_Rear) 
            {
                var hinge = this.created.wheelBack.gameObject.GetComponent<HingeJoint2D>();
                motor.Tractions.Add(hinge);
            }

            if (null != this.created.wheelFront && this.created.chassi.traction_Front)
            {
                var hinge = this.created.wheelFront.gameObject.GetComponent<HingeJoint2D>();
                motor.Tractions.Add(hinge);
            }

            //ObjBroken
            GameObject objBroken = motor.brokenEffect;
            // brokenEffect must be assigned on the Motor. It starts hidden, and
            // RegisterOnBreak_Enable ties its showing to the motor breaking.
            objBroken.SetActive(false);
            this.RegisterOnBreak_Enable(obj_motor, objBroken);

			//Exaust - Only is we have a escape
			if(null != this.created.escape)
			{
				motor.SetEscape(this.created.escape);
			}
			else
			{
				//No escape!
			}

			//Broken
			if(this.motorIsBroken)
			{
				// A motor part without BreakableBase ignores motorIsBroken entirely.
				BreakableBase brea = obj_motor.GetComponent<BreakableBase>();
				if(brea != null)
				{
					if(this.motorIsBrokenButFixed)
					{
						// Emptying disableOnBreak before forcing the break means the forced break
						// disables nothing.
						brea.disableOnBreak.Clear();
					}

					brea.breakNow = true;
				}
			}
        }
    }

    protected override void CreationPhase5_EnableVisualEffects()
    {
        //Skid do proprio carro
        this.EnableWheelSkiddingEffects(this.created.wheelBack);
        // Both calls tolerate a null wheel, so a car built without one wheel passes through here.
        this.EnableWheelSkiddingEffects(this.created.wheelFront);
    }
	
    protected override void CreationPhase6_ApplyCustomAppearence()
    {
        // The base appearance runs first, and the car-specific colours are applied on top of it.
        base.CreationPhase6_ApplyCustomAppearence();
        this.CreationPhase6_ApplyCustomAppearence_Car();
    }

    private void CreationPhase6_ApplyCustomAppearence_Car()
    {
        // This is null when the chassis's Renderer is not a SpriteRenderer; the chassis then keeps
        // its colour and only its children are recoloured.
        SpriteRenderer myChassi = this.created.chassi.gameObject.GetComponent<Renderer>() as SpriteRenderer;

        //Chassi
        if(this.chassiColor != Color.white && myChassi != null)
        {
            myChassi.color = this.chassiColor;
        }

        //Chassi Children
        if(this.chassiChildrenColor != Color.white)
        {
            SpriteRenderer [] childrenChassi = this.created.chassi.gameObject.GetComponentsInChildren<SpriteRenderer>();
            if(childrenChassi != null)
            {
                foreach(var o in childrenChassi)
                {
                    // Children whose GameObject name is listed in customAppearence.ignoredNames
                    // keep their colour.
                    if(this.customAppearence.ignoredNames.Contains(o.gameObject.name) == false)
                    {
                        // GetComponentsInChildren also returns the chassis's own SpriteRenderer,
                        // which is excluded here so the body keeps chassiColor rather than
                        // chassiChildrenColor.
                        if(myChassi == null || myChassi != o)
                        {
                            o.color = this.chassiChildrenColor;
                        }
                    }
                }
            }
        }

        if(this.chassiColor != Color.white)
        {
            SpriteRenderer f = this.created.chassi.gameObject.GetComponent<Renderer>() as SpriteRenderer;
            if(f != null)
            {
                f.color = this.chassiColor;
            }
        }
    }

    protected override void CreationPhase_Pre_Final_EnableMainLogic()
    {
        // The same Vehicle checks as phase 1 run again, because the wiring below requires the
        // Vehicle to still be disabled.
        Vehicle me = this.root_objectCreated.GetComponent<Vehicle>();
        if(me == null) { throw new UnityException("O elemento ROOT do CARRO precisa ter o script VEHICLE"); }
        if (me.enabled) { throw new UnityException("O script principal do CARRO deve estar DESABILITADO no PREFAB. Apos a criacao do veiculo, ele ser habilitado automaticamente"); }

        Vehicle vehicle =   me;
        Chassi chassi = this.created.chassi;

        //Motorista
        if(this.created.motor != null) { vehicle.motor = this.created.motor.gameObject.GetComponent<Motor>(); }
        // The vehicle hears its motor break (Vehicle.OnBreak), as the motor itself does.
        BreakableBase motorBreakable = (this.created.motor != null) ? this.created.motor.gameObject.GetComponent<BreakableBase>() : null;
        if(motorBreakable != null) { motorBreakable.onBreakListeners.Add(vehicle); }
        
        //Body
        vehicle.chassiBody = this.created.chassi.gameObject.GetComponent<Rigidbody2D>();

        //Brakes
        vehicle.brakeWheels.Clear();
        vehicle.handBrakeWheels.Clear();

        // Brake lists take the wheel's HingeJoint2D and hand-brake lists take its Rigidbody2D.
        // Each axle is added only when its wheel exists, the chassis flag is set and the component
        // is present. Both lists were cleared just above, so running this again does not duplicate
        // entries.
        if(this.created.wheelFront != null)
        {
            if(chassi.BreakFront) 
            {
                var hinge = this.created.wheelFront.gameObject.GetComponent<HingeJoint2D>();
                if(hinge != null) { vehicle.brakeWheels.Add(hinge); }
            }
            if(chassi.HandBrakeFront) 
            {
                var body = this.created.wheelFront.gameObject.GetComponent<Rigidbody2D>();
                if(body != null) { vehicle.handBrakeWheels.Add(body); }
            }
        }
        if(this.created.wheelBack != null)
        {
            if(chassi.BreakRear)
            {
                var hinge2 = this.created.wheelBack.gameObject.GetComponent<HingeJoint2D>();
                if(hinge2 != null) { vehicle.brakeWheels.Add(hinge2); }
            }
            if(chassi.HandBrakeRear)
            {
                var body2 = this.created.wheelBack.gameObject.GetComponent<Rigidbody2D>();
                if(body2 != null) { vehicle.handBrakeWheels.Add(body2); }
            }
        }
        
        //Configura BreakTorque
        vehicle.brakeTorque = chassi.BrakeTorque;
        vehicle.brakeResponse = chassi.BrakeResponse;

		// The chassis horn effect is set both on vehicleCreated and on the Vehicle read from the
		// root.
		this.vehicleCreated.hornEffect = this.created.chassi.hornEffect;

        vehicle.holdPoint = chassi.GetHoldPoint();
        vehicle.hornEffect = chassi.hornEffect;


        //Enable script
        vehicle.enabled = true;

        //Pilot
        if(null != this.pilot)
        {
            // The pilot is bound only after the Vehicle is fully wired and enabled.
            this.pilot.SetVehicle(vehicle);
        }
    }

    private void EnableWheelSkiddingEffects(Wheel wheel)
    {
        if(wheel != null)
        {
            WheelSkidding skid = wheel.gameObject.GetComponent<WheelSkidding>();
            // Skidding is switched on only when the wheel prefab has a WheelSkidding component.
            if(skid != null) { skid.enabled = true; }
        }
    }

    protected GameObject CreateWheel(PartType partType, string prefabName, GameObject axis)
    {
        GameObject obj = null;

        // An empty name returns null without creating anything; otherwise axis must be non-null,
        // since its position is read.
        if (string.IsNullOrEmpty(prefabName) == false)
        {
            Vector3 pos = axis.transform.position;

            obj = this.CreateVehiclePart(partType, prefabName, pos);
            if (null != obj)
            {
                // The wheel prefab must have a HingeJoint2D. It is connected to the axis's
                // Rigidbody2D and enabled, which pins the wheel to the chassis axle.
                HingeJoint2D hinge = obj.GetComponent<HingeJoint2D>();
                hinge.connectedBody = axis.GetComponent<Rigidbody2D>();

                //Activate hinge
                hinge.enabled = true;

                //Quebra por distancia
                BreakableByImpact breakableByImpact = obj.GetComponent<BreakableByImpact>();
                if (breakableByImpact != null)
                {
                    // This reads created.chassi, so the chassis must exist before any wheel is
                    // created; phase 1 keeps that order. CalcBreakableByDistance is then run
                    // against the chassis object.
                    breakableByImpact.dstOtherObject = this.created.chassi.gameObject;
                    breakableByImpact.CalcBreakableByDistance();
                }
            }
        }

        return obj;
    }
}
