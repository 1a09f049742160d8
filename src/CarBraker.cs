/*
 * Breaks parts of the vehicle of any car part that collides with this object. It breaks either the
 * wheel nearest to this object or the back and front wheels chosen by flag, and optionally the
 * motor, with the min and max times passed along. Objects without a CarPart are remembered and
 * skipped on later collisions. After processMaxTimes counted hits the component disables itself
 * and can destroy its object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarBraker : MonoBehaviourPhysic2D {

	public bool breakNearest = true;

	public bool breakWheelBack = true;
	public bool breakWheelFront = true;

	public bool breakMotor = false;
	/// <summary>
	/// Zero or less means no limit.
	/// </summary>
	public int processMaxTimes = 3;

	public float breakMotorMinTime = 1f;
	public float breakMotorMaxTime = 2f;

	public float minVelocity = 0f;

	public float velocityDebug = 0f; 

	int processTimes = 0;

	public bool autoDestroy = false;

	private HashSet<GameObject> _ignoredObjects = new HashSet<GameObject>();

	// Use this for initialization
	void Start () {
		// breakNearest takes precedence, and clearing the per-wheel flags keeps them consistent
		// with it.
		if(this.breakNearest)
		{
			this.breakWheelFront = this.breakWheelBack = false;
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		// Unity still delivers collision messages to a disabled behaviour, so the limit is checked
		// again here before any work.
		if( this.processMaxTimes > 0 && this.processTimes >= this.processMaxTimes )
		{
			this.enabled = false;

			return;
		}

		if( _ignoredObjects.Contains( collision.gameObject ) )
		{
			return;
		}

		// Uses this object's own speed, not the other body's; zero or less skips the check.
		if(minVelocity > 0)
		{
			if(body2D.velocity.magnitude < minVelocity )
			{
				return;
			}
		}
	
		CarPart tremSkin = collision.gameObject.GetComponent<CarPart>();
		
		if(null != tremSkin)
		{
			if(!tremSkin.IsBroken && null != tremSkin.vehicle )
			{	
				Vehicle vehicle = tremSkin.vehicle;

				if(this.breakNearest)
				{
					Wheel wb = vehicle.wheelBack;
					Wheel wd = vehicle.wheelFront;

					Vector3 posWheelBack = wb.gameObject.transform.position;
					Vector3 posWheelFront = wd.gameObject.transform.position;

					Vector3 posBraker = this.gameObject.transform.position;

					float distTrasera = Vector3.Distance( posBraker, posWheelBack ); 
					float distDianteira = Vector3.Distance( posBraker, posWheelFront );

					BreakableBase aBreakWheel = null;

					// On equal distances the front wheel is chosen.
					if( distTrasera < distDianteira )
					{
						aBreakWheel = wb.gameObject.GetComponent<BreakableBase>();
					}
					else
					{
						aBreakWheel = wd.gameObject.GetComponent<BreakableBase>();
					}

					if(null != aBreakWheel)
					{
						aBreakWheel.breakNow = true;
					}
				}
				else
				{
					if(this.breakWheelBack && (null != vehicle.wheelBack))
					{
						BreakableBase breakWheelBack = vehicle.wheelBack.gameObject.GetComponent<BreakableBase>();
						
						if(null != breakWheelBack)
						{
							breakWheelBack.breakNow = true;
						}
					}

					if(this.breakWheelFront && (null != vehicle.wheelFront))
					{
						BreakableBase breakWheelFront = vehicle.wheelFront.gameObject.GetComponent<BreakableBase>();
						
						if(null != breakWheelFront)
						{
							breakWheelFront.breakNow = true;
						}
					}
				}

				if(this.breakMotor && (null != vehicle.motor) )
				{
					vehicle.motor.BreakNow(this.breakMotorMinTime, this.breakMotorMaxTime);
				}

				// Only hits on an unbroken part attached to a vehicle count; with processMaxTimes
				// 3, the third such hit disables the component.
				this.processTimes++;

				if(this.processMaxTimes > 0 && this.processTimes >= this.processMaxTimes)
				{
					this.enabled = false;

					if( this.autoDestroy )
					{
						GameObject.Destroy( this.gameObject );
					}
				}
			}
		}
		else
		{
			// Caching these objects avoids repeating GetComponent on later collisions with them.
			this._ignoredObjects.Add( collision.gameObject );
		}
	}
}
