/*
 * Builds a pickup by adding an optional hinged fence to the generic car constructor and filtering
 * collisions between its parts. SetVehicleParts stores the fence version. CreationPhase1 creates
 * the fence only when that version is non-empty. CreationPhase2 adds non-colliding joints between
 * wheels, chassis, glass and motor, then sets up the area filter found on the chassis for the back
 * wheel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupConstructor : CarConstructor {

	/// <summary>
	/// Fence version to build; a null or empty value makes phase 1 skip the fence entirely.
	/// </summary>
	public string partVersion_Fence;

	protected PickupChassi pickupChassi;

	/// <summary>
	/// Fence part; it stays null when no fence was requested or creation returned nothing.
	/// </summary>
	protected CarPart pickupFence = null;

	#region herdados
	protected override string prefabPath {
		get { return "Entities/Vehicles/Parts/Pickup/"; }
	}

	protected override void Start() {
		base.Start();
	}

	protected override void Update() {
		base.Update ();
	}

	public override VehicleModelID getModelID() {
		return VehicleModelID.Pickup;
	}
	#endregion

	public override void SetVehicleParts(Dictionary<PartType, AvailablePartInfo> customParts) {
		base.SetVehicleParts (customParts);

		foreach(AvailablePartInfo part in customParts.Values) {
			switch(part.partType) {
			case PartType.Fence:
				// With avaiableOrNothing, an offered fence that compares lower than the configured
				// one clears the version, and phase 1 then builds no fence.
				if(avaiableOrNothing && CompareVersions(part.partVersion, this.partVersion_Fence) < 0) {
					this.partVersion_Fence = string.Empty; 
				}
				else {
					this.partVersion_Fence = part.partVersion;
				}
				break;
			default:
				break;
			}
		}

	}

	protected override void CreationPhase1_InstanciateParts() {
		base.CreationPhase1_InstanciateParts ();

		this.pickupChassi = created.chassi.gameObject.GetComponent<PickupChassi>();
		// The empty check here means an empty version never reaches
		// CreatePart_FixedWith_HingeJoint.
		if (!string.IsNullOrEmpty (partVersion_Fence)) {
			GameObject createdFence = this.CreatePart_FixedWith_HingeJoint (PartType.Fence, partVersion_Fence, created.chassi, pickupChassi.plug_Fence);
			if (null != createdFence) {
				pickupFence = createdFence.GetComponent<CarPart> ();
			}
		}

	}

	protected override void CreationPhase2_FilteringCollisionsBetweenParts() {

		// Garante que nao vai colidir com a ponta do chassi traseira
		if(null != created.wheelFront) {
			Behaviour frontWheelFilter = CreateJointToAvoidCollisionsBetween (created.wheelFront.gameObject, created.chassi.gameObject);
			RegisterOnBreak_Disable(created.wheelFront.gameObject, frontWheelFilter);
		}

		// Garante que nao vai colidir com a ponta do chassi traseira
		if(null != created.wheelBack) {
			Behaviour backWheelFilter = CreateJointToAvoidCollisionsBetween (created.wheelBack.gameObject, created.chassi.gameObject);
			RegisterOnBreak_Disable(created.wheelBack.gameObject, backWheelFilter);
		}

		// Garante que nao vai colidir com o vidro
		if(null != created.wheelFront && null != created.glass) {
			Behaviour wheelFilter = CreateJointToAvoidCollisionsBetween (created.wheelFront.gameObject, created.glass.gameObject);
			RegisterOnBreak_Disable(created.wheelFront.gameObject, wheelFilter);
			RegisterOnBreak_Disable(created.glass.gameObject, wheelFilter);
		}

		// Garante que a roda da frente nao colidira com o motor
		if(null != created.wheelFront && null != created.motor) {
			Behaviour wheelToMotorFilter = CreateJointToAvoidCollisionsBetween (created.wheelFront.gameObject, created.motor.gameObject);
			RegisterOnBreak_Disable(created.wheelFront.gameObject, wheelToMotorFilter);
			RegisterOnBreak_Disable(created.motor.gameObject, wheelToMotorFilter);
		}

		GameObject chassiObject = created.chassi.gameObject;
		// Takes the first DisableCollisionInArea on the chassis or its children. It is enabled
		// only when a back wheel exists. The wheel's body is added to noCollideWith, and both the
		// chassis and the wheel are added to its ignored objects.
		DisableCollisionInArea backAreaCollisionFilter = chassiObject.GetComponentInChildren<DisableCollisionInArea>();
		if (created.wheelBack != null) {
			backAreaCollisionFilter.noCollideWith.Add (created.wheelBack.body2D);
			backAreaCollisionFilter.IgnoredObjects.Add (chassiObject);
			backAreaCollisionFilter.IgnoredObjects.Add (created.wheelBack.gameObject);
			backAreaCollisionFilter.enabled = true;
		} else {
			backAreaCollisionFilter.enabled = false;
		}

		// Garante que a roda de tras nao colidira com o chassi
		if (null != created.wheelBack) {
			// This second back-wheel joint is not added to any on-break list, unlike
			// backWheelFilter above.
			CreateJointToAvoidCollisionsBetween (created.wheelBack.gameObject, created.chassi.gameObject);
		}
	}
}
