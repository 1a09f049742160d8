/// <summary>
/// Mutable progress data for one objective, including an optional numeric counter shown as
/// conquered/target.
/// </summary>
public class ObjectiveStatus
{
	public int completedIdxStar=0;

	public bool hasNumericInfo=false;
	public int numericValueTarget;
	public int numericValueConquered;
}
