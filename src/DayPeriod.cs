/// <summary>
/// Six times of day in order, from sunrise through sunset to night.
/// </summary>
public enum DayPeriod {
	Mornig_SunRising,
	Morning,
	MidDay,
	Afternoon,
	Afternoon_Sunset,
	Night
}
