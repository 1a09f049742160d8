/// <summary>
/// Pilot action.
/// </summary>
public enum PilotAction {

	/// <summary>
	/// Explicit values 0 to 11 keep each action's number fixed even if members are reordered.
	/// </summary>
	GearFree = 0,
	Accelerate = 1,
	Brake = 2,
	Reverse = 3,
	Turbo = 4,
	Horn = 5,
	
	OpenBackDoor = 6,
	CloseBackDoor = 7,
	ReleaseCar = 8,
	
	Sleep = 9,
	
	LightsOn = 10,
	LightsOff = 11
}
