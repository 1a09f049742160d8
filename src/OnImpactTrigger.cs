using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Ação é executada se particpante realizar certa força de impacto</summary>
public class OnImpactTrigger :  ActionsTrigger {

	/// <summary>A força que deve ser exercida para ser disparado o impacto</summary>
	public float minImpactForce;

	/// <summary>Lista de GameObjects que serão ignorados na hora da detecção de colisão</summary>
	public List<GameObject> ignored = new List<GameObject>();
	
	/// <summary>Objeto que armazena os GameObject ignorados para fácil consulta</summary>
	private HashSet<GameObject> _ignoredHash = new HashSet<GameObject>();

	/// <summary>
	/// Filled in Start, so collisions before the first frame still see an empty set.
	/// </summary>
	void Start() {

		//st preenchendo o hash
		foreach (GameObject ignoredObject in ignored) {
			if (ignoredObject != null && !_ignoredHash.Contains(ignoredObject)) {
				_ignoredHash.Add(ignoredObject);
			}
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		

		// alreadyTrigger is set only after the delay has passed, so hits during the delay can call
		// Trigger again and restart the count.
		if (onlyOnce && alreadyTrigger) {
			return;
		}

		if (_ignoredHash.Contains(collision.gameObject)) {
			return;
		}
		else if (minImpactForce == 0) {
			Trigger();
		
		} else { 
			
			//verifica a velocidade do impacto
			Rigidbody2D otherBody = collision.gameObject.GetComponent<Rigidbody2D>();
		
			// Without a Rigidbody2D on the other object, a nonzero threshold never fires.
			if (otherBody != null) {
				
				// Momentum rather than force: mass 2 at 3 units/s relative speed gives 6.
				float forca = otherBody.mass * collision.relativeVelocity.magnitude;
				
				if (forca >= minImpactForce) {
					Trigger();
				}
			}
			
		}
		
		
	}
	
}
