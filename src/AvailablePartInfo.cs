using System;

/// <summary>
/// A vehicle part unlocked for the player, available from the level whose
/// GameRules.Levels.getNumericUniqueValueFor is numericKey onwards.
/// </summary>
[Serializable]
public class AvailablePartInfo {
	public VehicleModelID modelID = VehicleModelID.Jeep;
	public PartType partType = PartType.Chassi;
	public string partVersion;
	public int numericKey;

	public AvailablePartInfo() {
	}

	public AvailablePartInfo(PartType partType, string partVersion, int numericKey) {
		this.partType = partType;
		this.partVersion = partVersion;
		this.numericKey = numericKey;
	}
}
