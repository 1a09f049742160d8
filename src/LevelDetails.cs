/*
 * Per-level settings. ObjectivesOnMenu binds objective1, objective2 and objective3 to its three
 * buttons in that order.
 */
using UnityEngine;

public class LevelDetails:MonoBehaviour
{
	public ObjectiveFinish objective1;
	public ObjectiveGeneric objective2;
	public ObjectiveGeneric objective3;

	public DayPeriod period;
	public float delayAfterPlayersReady;
	public bool StartPlayingMusic=true;

	public LevelDetails()
	{

	}
}
