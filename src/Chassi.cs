using UnityEngine;

/// <summary>
/// The vehicle's body: where the other parts plug in, which wheels brake and pull, and the parts
/// the driver operates (lights, back door, horn). Set in the prefab inspector.
/// </summary>
public class Chassi : CarPart
{
	public GameObject axisFront;
	public GameObject axisBack;
	public Vector2 plug_MainGlass;
	public Vector2 plug_Motor;

	public bool traction_Front;
	public bool traction_Rear;
	public bool BreakFront;
	public bool BreakRear;
	public bool HandBrakeFront;
	public bool HandBrakeRear;
	public float BrakeTorque;
	public float BrakeResponse;

	[Tooltip("Onde o piloto senta")]
	public GameObject sitPoint;
	[Tooltip("Opcional\nOnde o piloto segura; sem ele o ponto e a origem do chassi")]
	public GameObject HoldPointReference;

	public Balancer balancer;
	public Farol farol;
	public LightPart frontLight;
	public LightPart brakeLight;
	public Door backDoor;
	public AudioSource hornEffect;

	/// <summary>
	/// The hold point in the chassis' local space.
	/// </summary>
	public Vector2 GetHoldPoint()
	{
		if(null == this.HoldPointReference)
		{
			return Vector2.zero;
		}

		Vector3 local = this.transform.InverseTransformPoint(this.HoldPointReference.transform.position);
		return new Vector2(local.x, local.y);
	}

	public void SetBrakeLight(bool on)
	{
		if(null != this.brakeLight)
		{
			this.brakeLight.Show(on);
		}
	}
}
