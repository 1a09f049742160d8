/// <summary>
/// Eight plug kinds numbered 1 to 8; zero, the default, names none.
/// </summary>
public enum CouplerPlugType {
	Plug1 = 1,
	Plug2 = 2,
	Plug3 = 3,
	Plug4 = 4,
	Plug5 = 5,
	Plug6 = 6,
	Plug7 = 7,
	Plug8 = 8
}
