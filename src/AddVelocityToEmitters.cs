/*
 * An action that, when Execute is called, adds the reference body's velocity, scaled by
 * velocityFactor, to the world velocity of each emitter in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddVelocityToEmitters : ActionGeneric { 

    public List<EllipsoidParticleEmitter> emitters = new List<EllipsoidParticleEmitter>();

    public Rigidbody2D referenceBody2D;

    [Range(0f,1f)]
    public float velocityFactor = 1f;

    void Awake() {

        if (null == referenceBody2D)
            throw new UnityException("O [ AddVelocityToEmitter ] precisa de um [ referenceBody2D ]");


    }

    public override void Execute()
    { 

        // Example: a velocity of (4, -2) with factor 0.5 adds (2, -1, 0) to each emitter. An empty
        // list makes Execute do nothing.
        Vector3 v3 = referenceBody2D.velocity * velocityFactor;
        foreach (EllipsoidParticleEmitter item in emitters){
            item.worldVelocity += v3;
        }
        
    }

} 
