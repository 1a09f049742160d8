using System;

/// <summary>
/// The player's results in the two-players module (its own file).
/// </summary>
[Serializable]
public class PlayerScore2P : PlayerScore {
}
