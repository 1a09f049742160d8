using System;
using System.Collections.Generic;

/// <summary>
/// The vehicle parts the player unlocked in one module, and the ones not shown yet.
/// </summary>
[Serializable]
public class PartsAvaiable {
	public List<AvailablePartInfo> parts = new List<AvailablePartInfo>();
	public NewPartsAvaiable newPartsAvaiable = new NewPartsAvaiable();

	/// <summary>
	/// The parts of the model available at this level: per part type, the one unlocked last.
	/// </summary>
	public Dictionary<PartType, AvailablePartInfo> getPartsAvaiableFor(LevelKey levelKey, VehicleModelID modelID) {
		int levelValue = GameRules.Levels.getNumericUniqueValueFor(levelKey);
		Dictionary<PartType, AvailablePartInfo> result = new Dictionary<PartType, AvailablePartInfo>();
		foreach(AvailablePartInfo part in parts) {
			AvailablePartInfo found;
			if(part.modelID == modelID && part.numericKey <= levelValue
			   && (!result.TryGetValue(part.partType, out found) || found.numericKey < part.numericKey)) {
				result[part.partType] = part;
			}
		}
		return result;
	}

	/// <summary>
	/// Stores a part unlocked from levelKey (part.numericKey) on; a part new to the player is
	/// also listed as new, until the vehicle shows it once.
	/// </summary>
	public void SetPartAvailable(LevelKey levelKey, VehicleModelID modelID, AvailablePartInfo part) {
		part.modelID = modelID;
		if(parts.Exists(p => p.modelID == modelID && p.partType == part.partType && p.partVersion == part.partVersion)) {
			return;
		}
		parts.Add(part);
		newPartsAvaiable.prefabNames.Add(GameRules.Parts.getPrefabNameFor(modelID, part.partType, part.partVersion));
	}

	/// <summary>
	/// The lists are the data: nothing to rebuild.
	/// </summary>
	public void AfterLoad() {
	}

	public void BeforeSave() {
	}

	/// <summary>
	/// Prefab names of unlocked parts the player has not seen yet.
	/// </summary>
	[Serializable]
	public class NewPartsAvaiable {
		public List<string> prefabNames = new List<string>();

		public bool HasPart(string prefabName) {
			return prefabNames.Contains(prefabName);
		}

		public void RemovePart(string prefabName) {
			prefabNames.Remove(prefabName);
		}
	}
}
