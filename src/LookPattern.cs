using System;

/// <summary>
/// One look pattern kept in a LookPatternsCollection; the game reads none of its values.
/// </summary>
[Serializable]
public class LookPattern
{
}
