using UnityEngine;

/// <summary>
/// Da um input de força, sempre ativo, em alvos do tipo RigidBody2D através de uma terceira pessoa que e responsavel por 
/// chamar esse script
/// </summary>
public class BodyImpulser : MonoBehaviour {

	//e obrigatorio um objeto RigidBody2D para que recebera a forca
	public GameObject who;
	protected Rigidbody2D whoBody2D; //global e filtrado por who

	public float force;
	//ponteiro de direçao, este obrigatorio recebera de outra classe a ordem da direçao do impulso
	public GameObject directionPointer;
	public bool checkMaxVelocity;
	public float maxVelocity;
	public bool checkMinVelocity;
	public float minVelocity;
    public bool destroyOnExit;
	/// <summary>
	/// Computed once in OnEnable, so moving the pointer or changing force later needs a disable and
	/// enable to take effect.
	/// </summary>
	private Vector2 forceToApply;
	
	private float currentVelocity;
	
	// Use this for initialization
	private void OnEnable () {
		Validations();
		CalculateForceVector();
	}

	/// <summary>
	/// Throws when who, its Rigidbody2D or directionPointer is missing, so OnEnable stops before
	/// the force vector is computed.
	/// </summary>
	private void Validations() {
		if (who == null) {
			throw new UnityException("setar em [BodyImpulser] o objeto que sera impulsionado precisa [who]");
		}
		whoBody2D = who.GetComponent<Rigidbody2D>();
		if (whoBody2D == null) {
			throw new UnityException("[BodyImpulser].[Who] deve ser um objeto com RigidBody2D");
		}
		if (directionPointer == null) {
			throw new UnityException("[BodyImpulser] precisa do [directionPointer], um objeto LOCAL, para saber a direçao do impulso");
		}
	}
	private void CalculateForceVector() {
		// Direction from this object to the pointer, scaled by force; e.g. pointer at (3,4) from
		// here with force 10 gives (6,8). If both sit at the same point the normalized vector is
		// zero and no push is applied.
		forceToApply = ((directionPointer.transform.position-this.gameObject.transform.position).normalized *force);
	}

	private void OnTriggerStay2D(Collider2D other) {
			// Skips while timeScale is zero so a paused game does not keep adding force.
			if(other.gameObject == who && Time.timeScale>0) {
				currentVelocity = whoBody2D.velocity.magnitude;
				// Both bounds are inclusive, so a speed exactly at the limit gets no push.
				if(checkMaxVelocity && currentVelocity>=maxVelocity)
					//nao aplicar impulso caso a velocidade seja muita ou pouca
					return;
				if(checkMinVelocity  && currentVelocity<=minVelocity)
					return;
				
				whoBody2D.AddForce(forceToApply);
			}
	}
    private void OnTriggerExit2D(Collider2D other)
    {
        // Destroys this sensor the first time the target leaves, so it can push only during one
        // stay.
        if (other.gameObject == who && destroyOnExit)
        {
            //nao aplicar mais impulso caso so da mesma forma, saiu da area
            Destroy(gameObject);
        }
    }
}
