using System;
using System.Collections.Generic;

/// <summary>
/// The player's results in one level: one ObjectiveInfo per objective reached so far.
/// </summary>
[Serializable]
public class LevelInfo {
	public string groupID;
	public string ID;
	public List<ObjectiveInfo> objectives = new List<ObjectiveInfo>();

	public LevelInfo() {
	}

	public LevelInfo(string levelID) {
		this.ID = levelID;
	}

	/// <summary>
	/// The level's stars.
	/// </summary>
	public int getObjectivesCompletedCount() {
		int count = 0;
		foreach(ObjectiveInfo info in objectives) {
			if(info.completed) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The stored info, or null when the objective has none yet.
	/// </summary>
	public ObjectiveInfo getObjectiveInfo(int objectiveID) {
		return objectives.Find(o => o.objectiveID == objectiveID);
	}

	/// <summary>
	/// A copy for the level to change while it is played (UpdateObjectiveInfo merges it back),
	/// or null when the objective has no info yet.
	/// </summary>
	public ObjectiveInfo getObjectiveInfoClone(int objectiveID) {
		ObjectiveInfo info = getObjectiveInfo(objectiveID);
		return (info == null) ? null : Copy(info);
	}

	/// <summary>
	/// Merges an objective's info into this level: a completed objective stays completed, the
	/// lowest time and the highest quantity and efficiency are kept, found items are added once.
	/// </summary>
	public void UpdateObjectiveInfo(ObjectiveInfo info) {
		ObjectiveInfo stored = getObjectiveInfo(info.objectiveID);
		if(stored == null) {
			objectives.Add(Copy(info));
			return;
		}
		stored.completed = stored.completed || info.completed;
		stored.time = Math.Min(stored.time, info.time);
		stored.quantity = Math.Max(stored.quantity, info.quantity);
		stored.efficiency = Math.Max(stored.efficiency, info.efficiency);
		foreach(FindableItem item in info.FindableItems) {
			if(!stored.FindableItems.Exists(f => f.id == item.id)) {
				stored.FindableItems.Add(new FindableItem { id = item.id });
			}
		}
	}

	private static ObjectiveInfo Copy(ObjectiveInfo info) {
		ObjectiveInfo copy = new ObjectiveInfo(info.objectiveID);
		copy.completed = info.completed;
		copy.efficiency = info.efficiency;
		copy.quantity = info.quantity;
		copy.time = info.time;
		foreach(FindableItem item in info.FindableItems) {
			copy.FindableItems.Add(new FindableItem { id = item.id });
		}
		return copy;
	}
}
