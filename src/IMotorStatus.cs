/// <summary>
/// Read-only view of a motor: turbo count, turbo time left, and whether broken.
/// </summary>
public interface IMotorStatus {
	int TurboCount { get; }
	float TurboTimeLeft { get; }
	bool IsBroken { get;}
}
