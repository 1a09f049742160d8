using System;
using System.Collections.Generic;

/// <summary>
/// Names of the scenes already loaded once.
/// </summary>
[Serializable]
public class SceneLoaded {
	public List<string> scenes = new List<string>();

	public bool Has(string sceneName) {
		return scenes.Contains(sceneName);
	}

	public void Insert(string sceneName) {
		if(!Has(sceneName)) {
			scenes.Add(sceneName);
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
