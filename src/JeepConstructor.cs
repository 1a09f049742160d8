/*
 * Builds a jeep by adding one hinged support part and its collision filters to the generic car
 * constructor. SetVehicleParts stores the chosen support version. CreationPhase1 runs the base
 * part creation, then attaches the support to the chassis plug and links any breakable component
 * on it to the chassis. CreationPhase2 then joins pairs of wheels, chassis, glass, motor and
 * support with non-colliding joints. Each joint is tied to the breakable parts it joins, so
 * breaking can switch it off. jeepSupport carries the result of phase 1 into phase 2 and stays
 * null when no support was built.
 */
using UnityEngine;
using System.Collections.Generic;

public class JeepConstructor : CarConstructor {

	/// <summary>
	/// Support version to build; it can be set in the inspector, and SetVehicleParts overwrites it
	/// or clears it to an empty string.
	/// </summary>
	public string partVersion_Support;

	/// <summary>
	/// Jeep chassis component found on the created chassis in phase 1; it supplies the support plug
	/// position.
	/// </summary>
	protected JeepChassi jeepChassi;
	/// <summary>
	/// Support part built in phase 1; it stays null when creation returned nothing, and phase 2
	/// then skips the wheel-to-support filter.
	/// </summary>
	protected CarPart jeepSupport = null;

	#region super class methods
	protected override string prefabPath {
		get { return "Entities/Vehicles/Parts/Jeep/"; }
	}

	protected override void Start() {
		base.Start ();
	}

	protected override void Update() {
		base.Update ();
	}

	public override VehicleModelID getModelID() {
		return VehicleModelID.Jeep;
	}

	public override void SetVehicleParts(Dictionary<PartType, AvailablePartInfo> customParts) {
		// The base call handles the shared car parts; this loop picks out only the support entry
		// and ignores every other part type.
		base.SetVehicleParts (customParts);

		foreach(AvailablePartInfo part in customParts.Values) {
			switch(part.partType) {
			case PartType.Support:
				// With avaiableOrNothing, a support whose version is below the configured one
				// is dropped entirely rather than downgraded.
				if(avaiableOrNothing && CompareVersions(part.partVersion, this.partVersion_Support) < 0) {
					this.partVersion_Support = string.Empty; 
				}
				else {
					// Without avaiableOrNothing the offered version is taken as is, even when it
					// is lower than the configured one.
					this.partVersion_Support = part.partVersion;
				}
				break;
			default:
				break;
			}
		}

	}
	#endregion

	protected override void CreationPhase1_InstanciateParts() {
		// The base phase runs first because created.chassi is read right after it, both for the
		// chassis component and as the hinge target.
		base.CreationPhase1_InstanciateParts ();

		this.jeepChassi = created.chassi.gameObject.GetComponent<JeepChassi>();
		GameObject createdSupport = this.CreatePart_FixedWith_HingeJoint(PartType.Support, partVersion_Support, created.chassi, jeepChassi.plug_Support);
		if(null != createdSupport) {
			jeepSupport = createdSupport.GetComponent<CarPart>();

			// An impact-breakable support gets the chassis as its distance partner only when its
			// maximum distance is positive. The distance-breakable branch is tried only when no
			// impact component exists, and it then gets the support and the chassis as its two
			// ends.
			BreakableByImpact breakableEffectByImpact = createdSupport.GetComponent<BreakableByImpact> ();
			if (null != breakableEffectByImpact) {
				if(breakableEffectByImpact.dstMaxDistance > 0) {
					breakableEffectByImpact.dstOtherObject = created.chassi.gameObject;
				}
			}
			else {
				BreakableByDistance breakableEffectByDistanceBetweenObjects = createdSupport.GetComponent<BreakableByDistance> ();
				if (null != breakableEffectByDistanceBetweenObjects && breakableEffectByDistanceBetweenObjects.dstMaxDistance > 0) {
					breakableEffectByDistanceBetweenObjects.dstObjectA = createdSupport;
					breakableEffectByDistanceBetweenObjects.dstObjectB = created.chassi.gameObject;
				}
			}
		}
	}

	/// <summary>
	/// Each filter is a joint with collision disabled between two bodies. It is registered so that
	/// the breakable components of the listed part or parts disable it when they break.
	/// </summary>
	protected override void CreationPhase2_FilteringCollisionsBetweenParts() {

		// Garante que nao vai colidir com a ponta do chassi traseira
		if(null != created.wheelFront) {
			// This chassis filter is registered only against the wheel, so only the wheel's
			// breakables can disable it.
			Behaviour frontWheelFilter = CreateJointToAvoidCollisionsBetween (created.wheelFront.gameObject, created.chassi.gameObject);
			RegisterOnBreak_Disable(created.wheelFront.gameObject, frontWheelFilter);
		}

		// Garante que nao vai colidir com a ponta do chassi traseira
		if(null != created.wheelBack) {
			Behaviour backWheelFilter  = CreateJointToAvoidCollisionsBetween (created.wheelBack.gameObject, created.chassi.gameObject);
			RegisterOnBreak_Disable(created.wheelBack.gameObject, backWheelFilter);
		}

		// Garante que nao vai colidir com o vidro
		if(null != created.wheelFront && null != created.glass) {
			Behaviour wheelFilter = CreateJointToAvoidCollisionsBetween (created.wheelFront.gameObject, created.glass.gameObject);
			RegisterOnBreak_Disable(created.wheelFront.gameObject, wheelFilter);
			RegisterOnBreak_Disable(created.glass.gameObject, wheelFilter);
		}

		// Garante que nao vai colidir com o support
		if(null != created.wheelBack && null != this.jeepSupport) {
			// Reached only when phase 1 built a support. It is registered on both sides, so
			// breaking either the back wheel or the support disables it.
			Behaviour wheelFilter = CreateJointToAvoidCollisionsBetween (created.wheelBack.gameObject, this.jeepSupport.gameObject);
			RegisterOnBreak_Disable(created.wheelBack.gameObject, wheelFilter);
			RegisterOnBreak_Disable(jeepSupport.gameObject, wheelFilter);
		}

		// Garante que a roda da frente nao colidira com o motor
		if(null != created.wheelFront && null != created.motor) {
			Behaviour wheelToMotorFilter = CreateJointToAvoidCollisionsBetween (created.wheelFront.gameObject, created.motor.gameObject);
			RegisterOnBreak_Disable(created.wheelFront.gameObject, wheelToMotorFilter);
			RegisterOnBreak_Disable(created.motor.gameObject, wheelToMotorFilter);
		}
	}
}
