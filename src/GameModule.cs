/// <summary>
/// Game modes numbered from 1: single player, two players and extra; zero names none.
/// </summary>
public enum GameModule {
	SinglePlayer = 1,
	TwoPlayers = 2,
	Extra = 3
}
