using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Abstract class that executes a list of actions when meets a condition</summary>
public abstract class ActionsTrigger : MonoBehaviour {

	/// <summary>Lista de ações que serão realizadas quando acionado</summary>
	public List<ActionGeneric> actionList = new List<ActionGeneric>();

	/// <summary>Apenas uma vez</summary>
	public Boolean onlyOnce = true;

	/// <summary>Delay em segundos. Leva esse tempo a partir do disparo do trigger para, 
	///enfim, excutar a lista de ações</summary>
	public float delay;

	/// <summary>Marca que este Trigger já foi disparado alguma vez</summary>
	protected Boolean alreadyTrigger;
	
	/// <summary>Atributo controlador do delay num frame update</summary>
	private Boolean trigger_on;
	
	private float trigger_currentTime;

	/// <summary>
	/// Enables the component so Update can count down the delay.
	/// </summary>
	protected virtual void Trigger () {
		this.trigger_on = true;
		this.enabled = true;
		this.trigger_currentTime = 0;
	}

	protected virtual void Update ()
	{
		if (trigger_on) {
			// A delay of 0 fires on the next Update rather than right away.
			if (delay == 0) {
				TriggerNow ();
			} else {
				// Counts scaled game time, so Time.timeScale stretches the delay and a scale of 0
				// freezes it.
				this.trigger_currentTime += Time.deltaTime;
				// Fires once the delay is strictly passed; with delay 1 and 0.5 s frames it fires
				// on the third frame.
				if (this.trigger_currentTime > this.delay) {
					TriggerNow ();
				}

			}
		}
	}
	
	private void TriggerNow() {
			
		// When onlyOnce is set, triggers after the first still clear trigger_on but run nothing.
		if(!onlyOnce || !alreadyTrigger) {
			
			this.alreadyTrigger = true;
		
			//percorre e executa as ações da lista
			foreach (ActionGeneric timedActionItem in this.actionList) {
				// A null entry throws here and leaves trigger_on set, so it tries again on the
				// next frame.
				timedActionItem.Execute ();
			}
			
		}
					
		this.trigger_on = false;
		
	}			
	
		
}
