using System;
using UnityEngine;

public class UpdateCollider2DAction : ActionGeneric
{

	public Collider2D selectedCollider;
	
	public Boolean changeEnable;
	
	public Boolean enableValue;
	
	public Boolean changeMaterial;
	
	public PhysicsMaterial2D materialValue;

	void Awake ()
	{
		// Checked in Awake, so a missing reference throws when the object loads, not later.
		if (selectedCollider == null) {
			throw new UnityException ("[UpdateCollider2DAction] configure o [selectedCollider] no objeto " + gameObject.name);
		}
	}

	public override void Execute ()
	{
		if (changeEnable) {
			selectedCollider.enabled = enableValue;
		}
		if (changeMaterial) {
			// A null materialValue removes the material.
			selectedCollider.sharedMaterial = materialValue;

			//pra conseguir o feito
			if (selectedCollider.enabled) { //restarta o disable collider só pra mas porque após mudar o material, ele fica desabilitado ??? rs (so testando)
				// Turning the collider off and on again makes it pick up the new material right
				// away.
				selectedCollider.enabled = false;
				selectedCollider.enabled = true;
			}
		}
	}
}
