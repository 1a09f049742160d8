/*
 * Headlight car part wrapping a Light; Start requires the light, and the three methods switch its
 * enabled flag.
 */
using UnityEngine;

public class Farol : CarPart {
	
	public Light light;
	
	protected override void Start ()
	{
		base.Start ();

		if(null == this.light)
		{
			throw new UnityException("Setar o [] na peça [Farol]");
		}
	}
	
	public void Toggle()
	{
		this.light.enabled = !this.light.enabled;
	}

	public void TurnOn()
	{
		this.light.enabled = true;
	}

	public void TurnOff()
	{
		this.light.enabled = false;
	}
}
