/*
 * Holds a 2D body at a fixed angular velocity. The value is set once in Start, and when
 * applyInUpdate is true it is written again every frame, which overrides any change physics made.
 */
using UnityEngine;

public class AngularVelocityFixed : MonoBehaviourPhysic2D { 

    public float angularVelocity;

    public bool applyInUpdate = false;

    protected override void Awake() {
        base.Awake();
        ValidateExistsBody2D();
    }

    
	void Start () { 
        body2D.angularVelocity = angularVelocity;
	} 

    void Update() {
        if (applyInUpdate)
            body2D.angularVelocity = angularVelocity;
    }

} 
