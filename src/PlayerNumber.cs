/// <summary>
/// Player slots numbered 1 and 2; zero, the default, names neither.
/// </summary>
public enum PlayerNumber {
	Player1 = 1,
	Player2 = 2
}
