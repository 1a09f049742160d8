/*
 * Breaks this object apart when a collision's estimated impact exceeds impactResistence or
 * smashNow is set. Once the smash count passes timesResist, the body turns kinematic and the
 * collider switches off. The initially disabled animator and the clip picked at Start then play,
 * and Update reapplies the stored velocity until smashTotalTime of real time passes and the object
 * is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Smashable : MonoBehaviourPhysic2D
{
	public Animator animator;
	public float impactResistence;
	public float maxImpactMeasured;
	private float smashStartTime;
	public float smashTotalTime=10;
	public float smashTotalTimeOnGround=0;
	public AudioSource audioPlayer;
	public List<AudioClip> randomAudioEffects=new List<AudioClip>();
	public float onSmashUpdateVelocity=1;
	public float maxImpactForceOther_Factor=1f;
	public float sameMaterialFactor=1f;
	private Vector2 newVelocity = new Vector2 (0, 0);
	public int timesResist;
	private int _smashCount;
	public bool smashNow;
	protected Collider2D collider2D;
	private float newAngularVelocity;
	
	protected override void Awake ()
	{
		base.Awake ();
		ValidateExistsBody2D ();
	}

	void Start ()
	{
		if (animator == null) {
			throw new UnityException ("Indique o [Animator] no comportamento [Smashable]");
		}
		if (animator.enabled) {
			throw new UnityException ("O [Animator] indicado no [Smashable] precisa iniciar desativado (sera ativado somente na acao SMASH!!");
		}
		collider2D = gameObject.GetComponent<Collider2D> ();
		if (collider2D == null) {
			throw new UnityException ("O [Smashable] precisa de um [Collider2D] no mesmo objeto");
		}
		if (audioPlayer == null) {
			audioPlayer = GetComponent<AudioSource> ();
		}
		
		if (audioPlayer != null && randomAudioEffects.Count > 0) {
			// The integer Random.Range excludes its upper bound, so any clip index can be chosen.
			AudioClip clip = randomAudioEffects [Random.Range (0, randomAudioEffects.Count)];
			audioPlayer.clip = clip;
		}
	}
	
	void OnCollisionEnter2D (Collision2D collision)
	{
		// Collision messages still reach a disabled component, so they are ignored here.
		if(!enabled){
			return;
		}
		float relativeVelocity = collision.relativeVelocity.magnitude;
		float impactForceSelf = body2D.mass * (relativeVelocity / 2);
		float impactForceOther = 0;
		Rigidbody2D rigDirOther = collision.gameObject.GetComponent<Rigidbody2D> ();
		if (null == rigDirOther) {
			impactForceOther = impactForceSelf;
		} else {
			impactForceOther = rigDirOther.mass * (relativeVelocity / 2);
			// The other body's share is capped at impactForceSelf times
			// maxImpactForceOther_Factor; without a Rigidbody2D it simply equals the self share.
			impactForceOther = Mathf.Min (impactForceSelf * maxImpactForceOther_Factor, impactForceOther);
		}
		// ajustando pelo material
		PhysicsMaterial2D material = collider2D.sharedMaterial;
		if (material != null) {
			float bounciness=material.bounciness;
			float bouncinessPercent = 1 - bounciness;
			impactForceSelf *= bouncinessPercent;
		}
		PhysicsMaterial2D materialOther= collision.collider.sharedMaterial;
		if (materialOther != null) {
			float bounciness=materialOther.bounciness;
			float bouncinessPercent = 1 - bounciness;
			impactForceSelf *= bouncinessPercent;
			// Adiciona o fator de "material igual"
			if(material!=null && material==materialOther){
				impactForceSelf*=sameMaterialFactor;
				impactForceOther*=sameMaterialFactor;
			}
		}

		// Only the self share is scaled by bounciness, once per material. Mass 2 at relative speed
		// 10 gives 10, own bounciness 0.2 makes it 8, and with a static other of 10 the total is
		// 18.
		float impactForce = impactForceOther+impactForceSelf;
		if (impactForce > impactResistence) {
			if(smashTotalTimeOnGround!=0){
				MyParticleMaterial myMaterial=MyParticleMaterial.GetMaterialFor (collision.gameObject);
				if(null != myMaterial){
					// These overwrite the fields, so a later smash keeps the ground timing and
					// zero carried velocity.
					smashTotalTime=smashTotalTimeOnGround;
					onSmashUpdateVelocity=0;
				}
			}
			Smash ();
		}
	}
	
	private void Smash ()
	{
		_smashCount++;
		// With timesResist 0 the first smash counts; with 2, only the third does.
		if (_smashCount > timesResist) {
			smashStartTime = Time.realtimeSinceStartup;
			Vector2 velocity = body2D.velocity;
			newVelocity = new Vector2 (velocity.x * onSmashUpdateVelocity, velocity.y * onSmashUpdateVelocity);
			newAngularVelocity=body2D.angularVelocity*onSmashUpdateVelocity;
			// A kinematic body is not pushed by forces or collisions, so the velocities Update
			// reapplies each frame carry it.
			body2D.isKinematic = true;
			collider2D.enabled = false;
			animator.enabled = true;
			if (audioPlayer != null) {
				audioPlayer.Play ();
			}
		}
	}
	
	void Update(){
		if (smashNow) {
			smashNow=false;
			Smash();
		}
		if (smashStartTime > 0) {
			body2D.velocity = newVelocity;
			body2D.angularVelocity=newAngularVelocity;
			if (Time.realtimeSinceStartup - smashStartTime > smashTotalTime) {
				// The renderer is hidden at once because Destroy only takes effect after the
				// current frame.
				GetComponent<Renderer>().enabled=false;
				Destroy (this.gameObject);
			}
		}
	}
}
