using UnityEngine;

/// <summary>
/// Adds no behaviour; each Unity callback only forwards to VehiclePart.
/// </summary>
public class CarPart : VehiclePart
{ 
	protected override void Awake ()
	{
		base.Awake ();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
	}
	
	// Update is called once per frame
	protected override  void Update ()
	{
		base.Update ();
	}
}
