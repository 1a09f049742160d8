using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Disparador de ações mediante colisão com outro determinado GameObject</summary>
public class OnCollideTrigger : MonoBehaviour {

	public List<GameObject> collideWith = new List<GameObject>();
	/// <summary>
	/// Rebuilt from collideWith on each enable, so changes to the list take effect only after a
	/// re-enable.
	/// </summary>
	private HashSet<GameObject> expectedHashSet = new HashSet<GameObject>();
	
	/// <summary>Lista de ações que serão realizadas quando acionado</summary>
	public List<ActionGeneric> actionList = new List<ActionGeneric>();

	/// <summary>Apenas uma vez</summary>
	public Boolean onlyOnce = true;

	/// <summary>bool auxiliar para marcar se já foi trigado antes</summary>
	public bool done = false;
	
	void Awake() {
		// Clears the flag again even if it was set in the Inspector.
		done = false;
	}
	
	void OnEnable()
	{
		this.expectedHashSet.Clear();
		
		foreach (GameObject trigOn in this.collideWith) {
			this.expectedHashSet.Add(trigOn);
		}
	}
	
	/// <summary>
	/// Needs a non-trigger collision; trigger overlaps do not reach this.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision) {
		// After a hit with onlyOnce set, all later collisions are ignored.
		if (onlyOnce && done) {
			return;
		}
		if (expectedHashSet.Contains(collision.gameObject)) {
			
		 	// Set before the actions run, so an action that causes a collision again cannot
		 	// re-enter.
		 	done = true;
			
			foreach(ActionGeneric action in actionList) {
				// A null entry throws here.
				action.Execute();
			}
		}
	}
	
}
