using UnityEngine;

/// <summary>
/// Small 2D helpers. Angles are in degrees, counterclockwise from the +x axis.
/// </summary>
public static class MyMath
{
	/// <summary>
	/// Direction angle of a vector, from 0 up to 360.
	/// </summary>
	public static float Angle(Vector2 direction)
	{
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		return angle < 0f ? angle + 360f : angle;
	}

	/// <summary>
	/// A unit vector at a random angle between the directions min and max, going counterclockwise
	/// from min.
	/// </summary>
	public static Vector2 Random(Vector2 min, Vector2 max)
	{
		float angleMin = Angle(min);
		float angleMax = Angle(max);
		if(angleMax < angleMin)
		{
			angleMax += 360f;
		}

		Vector2 result = Vector2.zero;
		ObtainDirectionFromAngle(ref result, UnityEngine.Random.Range(angleMin, angleMax));
		return result;
	}

	public static void ObtainDirectionFromAngle(ref Vector2 direction, float angle)
	{
		PolarToRetangular(ref direction, 1f, angle);
	}

	/// <summary>
	/// Like Mathf.InverseLerp, but not clamped: below from gives a negative result.
	/// </summary>
	public static float InverseLerpMayBeNegative(float from, float to, float value)
	{
		if(from == to)
		{
			return 0f;
		}
		return (value - from) / (to - from);
	}

	/// <summary>
	/// Like Mathf.Lerp, but not clamped: a negative t goes beyond from.
	/// </summary>
	public static float LerpMayBeNegative(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	/// <summary>
	/// direction turned 90 degrees counterclockwise.
	/// </summary>
	public static void PerpendDirection(ref Vector2 result, ref Vector2 direction)
	{
		float x = direction.x;
		result.x = -direction.y;
		result.y = x;
	}

	public static void PolarToRetangular(ref Vector2 result, float magnitude, float angle)
	{
		float radians = angle * Mathf.Deg2Rad;
		result.x = magnitude * Mathf.Cos(radians);
		result.y = magnitude * Mathf.Sin(radians);
	}

	/// <summary>
	/// Sets x and y; z is kept.
	/// </summary>
	public static void PolarToRetangular(ref Vector3 result, float magnitude, float angle)
	{
		float radians = angle * Mathf.Deg2Rad;
		result.x = magnitude * Mathf.Cos(radians);
		result.y = magnitude * Mathf.Sin(radians);
	}
}
