/*
 * Holds when GameData reports that the named file exists.
 */
using UnityEngine;

public class FileExistsCondition : ICondition
{
	public string fileName = string.Empty;

    protected override bool _Check()
    {
        return GameData.FileExists(fileName);
    }
}
