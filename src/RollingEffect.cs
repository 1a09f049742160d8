/*
 * Plays a rolling sound while the body touches something and spins at least minVelocity degrees
 * per second, with pitch and volume rising with angular speed up to maxVelocity. A fade factor
 * eases toward its target in Update: contact raises the target to one and OnCollisionExit2D drops
 * it to zero. Volume is the speed factor times the current fade factor. Start creates a
 * non-looping 3D AudioSource on the effects mixer group and stops with an exception when
 * impactSound is missing.
 */
using UnityEngine;

public class RollingEffect : MonoBehaviourPhysic2D {

    // declarations

    public AudioClip impactSound;
    public int audioPriority = 100;
    public float maxVolume = 1.0f;
    public float minVolume = 0.0f;

    [Tooltip("Angular velocity (graus por segundo)")]
    public float minVelocity = 1f;

    [Tooltip("Angular velocity (graus por segundo)")]
    public float maxVelocity = 30f;

    [Range(0.1f, 2.0f)]
    public float pitchMin = 0.8f;
    [Range(0.1f, 2.0f)]
    public float pitchMax = 1.2f;

    public float minDistance = 15f;
    public float maxDistance = 35f;

    public float fadeInTime = 0.5f;
    public float fadeOutTime = 0.5f;

    public float currentAngularVelocity = 0f;
    public float currentVelocityFactor = 0f;

    [Range(0.0f, 1.0f)]
    public float currentFadeFactor = 0f;

    [Range(0.0f, 1.0f)]
    public float fadeFactorTarget = 0f;
    private float fadeTimeUsed = 0f;

    private AudioSource impactAudioSource;

    protected override void Awake()
    {
        base.Awake();
        this.ValidateExistsBody2D();
    }
        
	// Use this for initialization
	void Start () {
        if (null != this.impactSound)
        {
            impactAudioSource = base.gameObject.AddComponent<AudioSource>();
            impactAudioSource.clip = this.impactSound;
            impactAudioSource.playOnAwake = false;
            impactAudioSource.loop = false;
            impactAudioSource.priority = this.audioPriority;
            impactAudioSource.minDistance = this.minDistance;
            impactAudioSource.maxDistance = this.maxDistance;
            impactAudioSource.panStereo = 0;
            impactAudioSource.spatialBlend = 1f;
            impactAudioSource.volume = 0f;
            impactAudioSource.outputAudioMixerGroup = AudioMixerGroups.MixerGroup_Effects;

        }

        if (null == this.impactAudioSource){
            throw new UnityException("O script [OnLayer] precisa do [impactAudioSource] definido.");
        }
	}
	
	// Update is called once per frame
	void Update () {
        this.fadeTimeUsed = this.fadeFactorTarget == 0f ? this.fadeOutTime : this.fadeInTime;
        // Example: at 60 fps, time scale 1 and fadeInTime 0.5 the step is 1/60 × 2 ≈ 0.033, so
        // each frame closes about 3% of the remaining gap.
        float fadeIntentity = Time.deltaTime * Time.timeScale * (1f / this.fadeTimeUsed);
        this.currentFadeFactor = Mathf.Lerp(this.currentFadeFactor, this.fadeFactorTarget, fadeIntentity);
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        this.ProcessColision(collision);
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        this.ProcessColision(collision);
    }

    private void ProcessColision(Collision2D collision){
        
        this.currentAngularVelocity = Mathf.Abs(this.body2D.angularVelocity);
        if (this.currentAngularVelocity >= this.minVelocity)
        {
            this.fadeFactorTarget = 1f;
            // InverseLerp clamps to 0..1; example: 15.5 deg/s with the defaults 1 and 30 gives
            // 0.5, so pitch is 1.0, midway between 0.8 and 1.2.
            this.currentVelocityFactor = Mathf.InverseLerp(this.minVelocity, this.maxVelocity, currentAngularVelocity);
            // Volume is written only here and on exit, so fade progress reaches the source only
            // when a collision event runs.
            impactAudioSource.volume = this.currentVelocityFactor * this.currentFadeFactor;
            this.impactAudioSource.pitch = Mathf.Lerp(this.pitchMin, this.pitchMax, this.currentVelocityFactor);
            if(!this.impactAudioSource.isPlaying) this.impactAudioSource.Play();
        }
        else
        {
            this.impactAudioSource.Stop();
        }        
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (null != this.impactAudioSource)
        {
            this.fadeFactorTarget = 0f;
            this.impactAudioSource.volume = this.impactAudioSource.volume * this.currentFadeFactor;
        }
    }
}
