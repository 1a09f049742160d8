using System;

/// <summary>
/// The player's results in the extra module (its own file).
/// </summary>
[Serializable]
public class PlayerScoreExtra : PlayerScore {
}
