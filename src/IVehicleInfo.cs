/*
 * Tells which controls a vehicle has and gives access to its motor status.
 */
using TelleVia.Entities.Joystick;

public interface IVehicleInfo {
	VehicleCustomButtons CustomButtons { get; }
	bool hasReverse { get; }
	bool hasBrake { get; }
	bool hasAccelerator { get; }
	
	IMotorStatus getMotorStatusReference();
	
}
