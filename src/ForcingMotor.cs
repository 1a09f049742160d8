/*
 * Models motor overheating. Each frame it compares the motor's torque factor to a threshold and
 * builds up heat while the motor is forced, faster with turbo, otherwise cooling slowly. It tints
 * a sprite from cold to hot and emits smoke past a fraction of the limit. When heat exceeds
 * warmResistence it flags the motor's breakable to break, and once cooled on a broken motor it
 * disables itself.
 */
using UnityEngine;

public class ForcingMotor : MonoBehaviourPhysic2D {
	
	public Motor motor;

	public BreakableBase motorBreakable;

	public float warmResistence = 0;

	public float warmingAccumulated = 0;

	public float warmingAccumulatedFactor = 0;

	public float warmingNow;

	public SpriteRenderer spriteWarming;

	public EllipsoidParticleEmitter smokeEmitter;

	public float minWarmingNow = -0.8f;

	public Color coldColor = Color.white;
	public Color hotColor = Color.red;

	public float emitSmokeAfterWarming = 0.6f;

	public float emitSmokeEmitterVelocityScale = 0.8f;

	public float warmingFactorTurboOff = 0.5f;
	public float warmingFactorTurboOn = 2f;
	public float coldingFactor = 0.09f;

	protected override void Awake ()
	{
		base.Awake ();

		if(this.motor == null)
		{
			this.motor = this.gameObject.GetComponent<Motor>();
		}

		if(this.motorBreakable == null)
		{
			this.motorBreakable = this.gameObject.GetComponent<BreakableBase>();
		}

		if(null == this.spriteWarming)
		{
			throw new UnityException ("Setar o [spriteWarming] no [ForcingMotor]");
		}

		// A zero resistance would divide by zero in the factor; 1 makes the factor equal to the
		// accumulated heat.
		if(this.warmResistence == 0)
		{
			this.warmResistence = 1;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Requires Motor object

		// 1.1 Ã© a velocidade sem forÃ§ar o motor
		this.warmingNow = this.motor.currentTorqueFactor - 1.1f;

		if(this.warmingNow > 0)
		{
			// Example: a torque factor of 1.5 gives warmingNow 0.4; with turbo off (0.5) that adds
			// 0.2 per second, so with resistance 1 the motor breaks after about five seconds.
			this.warmingAccumulated += ( Time.deltaTime * this.warmingNow) * (this.motor.IsTurboOn ? this.warmingFactorTurboOn : this.warmingFactorTurboOff) ;
		}
		else
		{
			// Cooling is capped: at torque factor 0, the value -1.1 is clamped to -0.8, and times
			// 0.09 this removes 0.072 per second.
			this.warmingNow = Mathf.Max(this.warmingNow, this.minWarmingNow);

			this.warmingAccumulated += ( Time.deltaTime * this.warmingNow) * this.coldingFactor;
		}

		this.warmingAccumulated = Mathf.Max(this.warmingAccumulated,0);

		this.warmingAccumulatedFactor = this.warmingAccumulated / this.warmResistence;

		if(this.warmingAccumulated > 0)
		{
			this.spriteWarming.color = Color.Lerp( coldColor, hotColor, this.warmingAccumulatedFactor );

			this.ParticleEmitterUpdate();


			if( this.warmingAccumulated > this.warmResistence )
			{	
				this.motorBreakable.breakNow = true;	/* Destrï¿½i o Motor */
			}
		}
		else
		{
			this.spriteWarming.color = coldColor;

			if(motor.IsBroken)
			{	
				this.enabled = false;
			}
			
			this.ParticleEmitterOff();
		}
	}

	void ParticleEmitterOff()
	{
		this.smokeEmitter.emit = false;
	}

	void ParticleEmitterUpdate()
	{
		this.smokeEmitter.emit = this.warmingAccumulatedFactor > this.emitSmokeAfterWarming;

		this.smokeEmitter.worldVelocity = ( Vector3 ) this.body2D.velocity * this.emitSmokeEmitterVelocityScale;
	}
}
