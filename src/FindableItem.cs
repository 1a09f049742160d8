using System;

/// <summary>
/// An item already found in a level (ObjectiveTakeMany), by its number.
/// </summary>
[Serializable]
public class FindableItem {
	public int id;
}
