/*
 * Passive side of a coupling. A static map from GameObject to CouplerFemale lets a CouplerMale's
 * trigger find the female on a collider's object, and the female keeps a link back to the male
 * plugged into it. Each female registers in Awake and unregisters in OnDestroy. Start requires a
 * Rigidbody2D and, when forceConnectionWith is set, requires both females to point at each other
 * with equal forceConnectionDistance. The chain joint a male creates between two forced neighbours
 * is stored on both females, so either decoupling can destroy it.
 */
using UnityEngine;
using System.Collections.Generic;
public class CouplerFemale : Coupler {
	public static void AddFemale (GameObject go, CouplerFemale f) {

		lock (_females) {
			// Indexer assignment overwrites, so registering the same GameObject again replaces its
			// entry.
			_females[go] = f;
		}
	}

	public static void RemoveFemale (GameObject go) {

		lock (_females) {
			if (_females.ContainsKey (go)) {
				_females.Remove (go);
			}
		}
	}

	public static CouplerFemale GetFemale (GameObject go) {

		CouplerFemale result = null;

		lock (_females) {
			// Leaves result null when no female is registered for the object.
			_females.TryGetValue (go, out result);
		}

		return result;
	}

	private static Dictionary<GameObject, CouplerFemale> _females = new Dictionary<GameObject, CouplerFemale> ();

	[HideInInspector]
	public CouplerMale otherCoupler;
    public CouplerFemale forceConnectionWith = null;
    public float forceConnectionDistance = 0f;
    private Joint2D jointCreatedToChain;


	public override Coupler PlugedIn
	{
		get { return this.otherCoupler; }
	}


    public void SetJointCreatedToChain(Joint2D joint){
        this.jointCreatedToChain = joint;
    }
    public Joint2D GetJointCreatedToChain(){
        return this.jointCreatedToChain;
    }
    public void ClearJointCreatedToChain(){
        this.jointCreatedToChain = null;
    }

	protected override void Awake () {
		base.Awake();

		AddFemale (gameObject, this);

	}

	void OnDestroy () {
		RemoveFemale (gameObject);
	}


	protected override void Start(){
        base.Start();
		if(this.body2D == null){
            throw new UnityException("O [CouplerFemale] so poder ser usado em conjunto com um RigidBody2D");
		}

        if(null != this.forceConnectionWith){
            if(null == this.forceConnectionWith.forceConnectionWith || this.forceConnectionWith.forceConnectionWith != this)
                throw new UnityException("Os  dois  CouplerFemale devem apontar um para o outro se for utilizar forceConnectionWith.  Falta setar em um deles");
            if (this.forceConnectionDistance != this.forceConnectionWith.forceConnectionDistance)
                throw new UnityException("No CouplerFemale (Acoplador automatico) configure nos dois FEMEAS a mesma DISTANCIA na propriedade forceConnectionDistance");

        }
	}

	public override void Decouple () {
		if (null != this.otherCoupler) {
			this.otherCoupler.Decouple ();
		}
	}
}
