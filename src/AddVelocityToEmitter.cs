/*
 * Adds a reference 2D body's velocity to a particle emitter's world velocity each time the
 * component is enabled. Awake looks for the emitter on the same object if none is assigned, and
 * throws if the emitter or the body is still missing.
 */
using UnityEngine;

public class AddVelocityToEmitter : MonoBehaviour {

    public Rigidbody2D referenceBody2D;
    public EllipsoidParticleEmitter emitter;

    void Awake() {
        if (null==emitter)
            emitter = this.gameObject.GetComponent<EllipsoidParticleEmitter>();

        if (null == emitter)
            throw new UnityException("O [ AddVelocityToEmitter ] deve ser usado em conjunto com um EllipsoidParticleEmitter");

        if (null == referenceBody2D)
            throw new UnityException("O [ AddVelocityToEmitter ] precisa de um [ referenceBody2D ]");


    }

    void OnEnable() {
        // The Vector2 velocity widens to a Vector3 with z = 0.
        Vector3 v3 = referenceBody2D.velocity;
        // The add stacks: every enable adds another copy of the body's current velocity, and
        // nothing in this class takes it back off.
        emitter.worldVelocity += v3;
    }

} 
