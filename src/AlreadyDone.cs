using System;
using System.Collections.Generic;

/// <summary>
/// One-shot flags by key (e.g. "OPEN_DONATE_SCENE"), set once and kept.
/// </summary>
[Serializable]
public class AlreadyDone {
	public List<string> keys = new List<string>();

	public bool Has(string key) {
		return keys.Contains(key);
	}

	public void Set(string key) {
		if(!Has(key)) {
			keys.Add(key);
		}
	}

	/// <summary>
	/// The list is the data: nothing to rebuild.
	/// </summary>
	public void AfterLoad() {
	}

	public void BeforeSave() {
	}
}
