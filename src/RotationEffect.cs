/*
 * Plays an AudioSource while the body spins at least velocityRange.min degrees per second and
 * stops it below that. Pitch is interpolated over pitchRange by where the absolute angular
 * velocity falls in velocityRange. Awake sends the source to the shared effects mixer group.
 */
using UnityEngine;
using System;

public class RotationEffect : MonoBehaviourPhysic2D {

 

    [Serializable]
    public class NumberRange
    {
        public float min;
        public float max;
    }

    public AudioSource audioEffect;

    public NumberRange velocityRange = new NumberRange();
    public NumberRange pitchRange = new NumberRange();

    public float currentAngularVelocity = 0f;
    public float currentVelocityFactor = 0f;

    protected override void Awake()
    {
        base.Awake();
        this.ValidateExistsBody2D();
        audioEffect.outputAudioMixerGroup = AudioMixerGroups.MixerGroup_Effects;
    }

	// Use this for initialization
	void Start () {
        if(null == this.audioEffect){
        	throw new UnityException("[RotationEffect] precisa do [audioEffect] setado");
        }
	}
	
	// Update is called once per frame
	void Update () {
        this.currentAngularVelocity = Mathf.Abs(this.body2D.angularVelocity);
        if (this.currentAngularVelocity >= this.velocityRange.min)
        {
            // Example: range 10 to 50 at speed 30 gives factor 0.5, so pitch lands midway in
            // pitchRange; faster speeds clamp to 1.
            this.currentVelocityFactor = Mathf.InverseLerp(this.velocityRange.min, this.velocityRange.max, currentAngularVelocity);
            this.audioEffect.pitch = Mathf.Lerp(this.pitchRange.min, this.pitchRange.max, this.currentVelocityFactor);
            if(!this.audioEffect.isPlaying) this.audioEffect.Play();
        }
        else
        {
            this.audioEffect.Stop();
        }
	}
}
