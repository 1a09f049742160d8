/// <summary>
/// Vehicle models numbered from 1: jeep and pickup; zero names none.
/// </summary>
public enum VehicleModelID : int {
	Jeep = 1,
	Pickup = 2
}
