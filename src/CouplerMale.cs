/*
 * Active side of a coupling. Its trigger sensor finds a registered CouplerFemale nearby and, when
 * relative speed is low enough and plug types match, joins the two bodies with a hinge. Couple
 * links both couplers, turns the sensor off, releases beginKinematic bodies and runs the
 * after-coupling actions on both sides. Decouple destroys the joints, runs the after-decoupling
 * actions, unlinks both sides and stamps the time. Update turns the sensor back on reenableTime
 * seconds later, so the pair cannot re-couple at once.
 */
using UnityEngine;

public class CouplerMale : Coupler {


	[HideInInspector]
	public CouplerFemale otherCoupler;

	public bool useLimits = false;
	public float angleMin = 0f;
	public float angleMax = 360f;
	public float sensorRange = 1;
	public Collider2D sensorCollider;
    public Rigidbody2D maleBody;

	private float _decoupleTime;
	public float reenableTime = 2;
	

	public override Coupler PlugedIn
	{
		get { return this.otherCoupler; }
	}

	protected override void Awake () {
		base.Awake();
        if(null == this.maleBody){
            if(null == this.body2D){
                throw new UnityException("O [CouplerMale] so poder ser usado em conjunto com um RigidBody2D");
            }
            else{
                this.maleBody = this.body2D;
            }
        }
	}

	protected override void Start(){
        base.Start();
        this.EnableAreaSensor ();
	}


	private void EnableAreaSensor(){
		if(null == this.sensorCollider){
			// Without an assigned sensor, a trigger circle of radius sensorRange centred on
			// pointCoupling is added once and reused afterwards.
			CircleCollider2D  c = this.gameObject.AddComponent<CircleCollider2D>();
			c.radius = this.sensorRange;
            c.offset = this.pointCoupling;
			c.isTrigger = true;
            this.sensorCollider = c;
		}
        if(!this.sensorCollider.enabled){
            this.sensorCollider.enabled = true;
        }
	}

    private void DisableAreaSensor(){
        if(null != this.sensorCollider){
            this.sensorCollider.enabled = false;
        }
    }


	private void Couple (CouplerFemale couplerFemale) {

		if (null == couplerFemale.otherCoupler) {

			Rigidbody2D body2 = couplerFemale.body2D;

			if (null != body2) {

                // The hinge is added to the female's object at its pointCoupling and connects to
                // maleBody at this male's pointCoupling, which CreateJoint reads itself.
                CreateJoint (this.maleBody, body2, couplerFemale.pointCoupling, this.useLimits, this.angleMin, this.angleMax);


                this.otherCoupler = couplerFemale;
				couplerFemale.otherCoupler = this;
#region Special Connections

                DisableAreaSensor();

				if (this.beginKinematic) {
                    this.maleBody.isKinematic = false;
				}

				if (couplerFemale.beginKinematic) {
					body2.isKinematic = false;
				}

                // If the female's forced partner already holds a male, a distance joint ties this
                // male body to that neighbour male's body, at each one's pointCoupling.
                // maxDistanceOnly lets them come closer but never farther than
                // forceConnectionDistance.
                if(null != couplerFemale.forceConnectionWith && null != couplerFemale.forceConnectionWith.otherCoupler)
                {
                    CouplerMale otherMale = couplerFemale.forceConnectionWith.otherCoupler;
                    Rigidbody2D neighborMaleBody = otherMale.maleBody;
                    GameObject referenceGo = this.maleBody.gameObject;
                    DistanceJoint2D distanceJoint = AlnoRo.Physics2D.JointCreator.CreateDistanceJoint(referenceGo);
                    distanceJoint.enableCollision = true;
                    distanceJoint.anchor = this.pointCoupling;
                    distanceJoint.connectedBody = neighborMaleBody;
                    distanceJoint.connectedAnchor = otherMale.pointCoupling;
                    distanceJoint.enabled = true;
                    distanceJoint.distance = couplerFemale.forceConnectionDistance;
                    distanceJoint.maxDistanceOnly = true;

                    couplerFemale.SetJointCreatedToChain(distanceJoint);
                    couplerFemale.forceConnectionWith.SetJointCreatedToChain(distanceJoint);
                }
#endregion

                this.AfterCouplingActions();
                couplerFemale.AfterCouplingActions();

			}
		}
	}

	public override void Decouple () {

		if (null != this.otherCoupler) {

			Joint2D jd;
            // The hinges go first, then the shared chain joint, which is cleared on both forced
            // females so neither still refers to it.
            foreach(HingeJoint2D a in this.jointsCreated){
			
            Destroy (a);
        }
            jd = this.otherCoupler.GetJointCreatedToChain();
            if (null != jd)
            {
                Destroy(jd);
            }
            this.otherCoupler.ClearJointCreatedToChain();
            if(null != this.otherCoupler.forceConnectionWith)
                this.otherCoupler.forceConnectionWith.ClearJointCreatedToChain();

#region Special Connections

            this.AfterDecouplingActions();
            this.otherCoupler.AfterDecouplingActions();
            this._decoupleTime = Time.realtimeSinceStartup;

#endregion
			this.otherCoupler.otherCoupler = null;
			this.otherCoupler = null;

		}

	}

	private bool CanCouple(CouplerFemale couplerFemale){
		return couplerFemale.enabled && null == couplerFemale.otherCoupler && couplerFemale.PlugType == this.PlugType;
	}

	void Update () {
		// A zero _decoupleTime means nothing is pending; resetting it enables the sensor only once
		// per decoupling.
		if(this._decoupleTime > 0f && Time.realtimeSinceStartup - this._decoupleTime > this.reenableTime){
			this._decoupleTime = 0f;
			this.EnableAreaSensor();
		}

	}
    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        this.VerifyObjectInArea(otherCollider);
	}

	void OnTriggerStay2D(Collider2D otherCollider)
	{
		this.VerifyObjectInArea(otherCollider);
	}
	
	/// <summary>
	/// Runs on both trigger enter and stay, so a female that arrives too fast can still couple once
	/// its relative speed drops while inside the sensor.
	/// </summary>
	private void VerifyObjectInArea(Collider2D otherCollider){
        if (null == this.otherCoupler)
        {
            CouplerFemale couplerFemale = CouplerFemale.GetFemale(otherCollider.gameObject);
            if (null != couplerFemale)
            {
                Rigidbody2D otherBody = otherCollider.gameObject.GetComponent<Rigidbody2D>();
                if (null != otherBody
                    && null != this.maleBody)
                {
                    Vector2 otherVelocity = otherBody.velocity;
                    Vector2 myVelocity = this.maleBody.velocity;
                    // Example: velocities (3,0) and (1,0) give relative speed 2, which couples
                    // with maxVelocityCoupling 2.
                    if((otherVelocity- myVelocity).magnitude <= maxVelocityCoupling){
                        if (this.CanCouple(couplerFemale))
                        {
                            this.Couple(couplerFemale);
                        }                        
                    }
                }
            }
        }
	}
}
