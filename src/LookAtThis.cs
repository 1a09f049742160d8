/*
 * Holds camera framing settings for an object, and on Awake raises cameraDesiredZ to at least -35,
 * so -40 becomes -35.
 */
using UnityEngine;

public class LookAtThis : MonoBehaviour
{
	private const int cameraZ_Min = -35;
    public bool useMinimalDistance;
    public bool useMinimalDistance_Y;
    public float minimalDistance;
    public float minimalDistance_Y;
	public int cameraDesiredZ = -25;

	void Awake()
	{
		if(cameraDesiredZ < cameraZ_Min)
		{
			cameraDesiredZ = cameraZ_Min;
		}
	}
}
