/*
 * Plays an impact clip when a 2D collision is hard enough, with volume scaled by the relative
 * speed and a random cooldown between plays. Start builds a 3D AudioSource sent to the given mixer
 * group, or to the shared effects group when none is set. Without impactSound no source is created
 * and collisions stay silent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class ImpactEffect : MonoBehaviour {

    public AudioClip impactSound;
    public int audioPriority = 120;
    public AudioMixerGroup audioMixer;
    public float maxVolume = 1.2f;
    public float minVolume = 0.0f;
    public float minVelocity = 1f;
    public float maxVelocity = 10f;
    public float minDistanceListener = 1f;
    public float maxDistanceListener = 1f;
    public float minIntervalMin = 2f;
    public float minIntervalMax = 3f;
    private float currentInterval = 0f;

    public List<float> randomPitch = new List<float>();

    private float lastPlayTime;
    private AudioSource impactAudioSource;

	// Use this for initialization
	void Start () {
        if(null != this.impactSound){
            // The cooldown starts at Start, so impacts within the first interval make no sound.
            this.SetTime();
            impactAudioSource = base.gameObject.AddComponent<AudioSource>();
            impactAudioSource.clip = this.impactSound;
            impactAudioSource.playOnAwake = false;
            impactAudioSource.priority = audioPriority;
            impactAudioSource.loop = false;
            impactAudioSource.minDistance = this.minDistanceListener;
            impactAudioSource.maxDistance = this.maxDistanceListener;
            impactAudioSource.volume = 0f;
            impactAudioSource.panStereo = 0;
            impactAudioSource.spatialBlend = 1f;
            if (this.audioMixer != null)
            {
                impactAudioSource.outputAudioMixerGroup = this.audioMixer;
            }
            else
            {
                impactAudioSource.outputAudioMixerGroup = AudioMixerGroups.MixerGroup_Effects;
            }
        }
	}

    private void SetTime(){
        this.lastPlayTime = Time.realtimeSinceStartup;
        // Every play draws a new cooldown between minIntervalMin and minIntervalMax seconds.
        this.currentInterval = Random.Range(this.minIntervalMin,this.minIntervalMax);
    }
	
	void OnCollisionEnter2D(Collision2D collision)
    {
        if (Time.realtimeSinceStartup - this.lastPlayTime > this.currentInterval)
        {
            
            float currentVelocity = collision.relativeVelocity.magnitude;
            if (currentVelocity >= this.minVelocity)
            {
                // A still-playing clip also blocks a new one, on top of the cooldown.
                if (null != this.impactAudioSource && !this.impactAudioSource.isPlaying)
                {
                    // Example: speed 5.5 with minVelocity 1 and maxVelocity 10 gives 4.5 / 9 =
                    // 0.5; speeds above maxVelocity give factors above one, which maxVolume caps.
                    float velocityFactor = (currentVelocity - this.minVelocity) / (this.maxVelocity - this.minVelocity);
                    impactAudioSource.volume = Mathf.Min(this.maxVolume, velocityFactor);
                    if(this.randomPitch.Count > 0){
                        int index = Random.Range(0,this.randomPitch.Count);
                        this.impactAudioSource.pitch = this.randomPitch[index];
                    }
                    // The one-shot plays at the source volume set above.
                    this.impactAudioSource.PlayOneShot(this.impactSound);
                    this.SetTime();
                }
            }
        }
    }
}
