using System;
using System.Collections.Generic;

/// <summary>
/// What the player achieved in one objective of a level.
/// </summary>
[Serializable]
public class ObjectiveInfo {
	/// <summary>
	/// No time recorded yet.
	/// </summary>
	public const float NO_TIME = 999f;

	public int objectiveID;
	public bool completed;
	/// <summary>
	/// Quantity per minute.
	/// </summary>
	public float efficiency;
	public int quantity;
	public float time = NO_TIME;
	public List<FindableItem> FindableItems = new List<FindableItem>();

	public ObjectiveInfo() {
	}

	public ObjectiveInfo(int objectiveID) {
		this.objectiveID = objectiveID;
	}
}
