/*
 * Holds a collider and particle emitter references. Its Start, Update and trigger handlers have
 * empty bodies.
 */
using UnityEngine;

public class EnteringAreaNotifier : MonoBehaviour
{
	public Collider2D mainPerson;
	public ParticleEmitter[] finishAnimations; 
	void Start ()
	{
		
	}
	
	void Update ()
	{
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		

	}
}
