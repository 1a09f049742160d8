/*
 * Pushes against each non-kinematic 2D body inside this trigger with a drag force that opposes its
 * velocity. The force grows with the square of the speed and is capped at a multiple of the body's
 * mass.
 */
using UnityEngine;

public class Fluido_Area_Simples : MonoBehaviour {

    public float const_K = 10;
    public float maxForce_massFactor = 500;

    void OnTriggerStay2D(Collider2D other) {
        Rigidbody2D challenger = other.gameObject.GetComponent<Rigidbody2D>();

        if (null != challenger && !challenger.isKinematic) {

            // limita a força de pressão do fluido a um multiplo da massa do objeto
            float force_max = challenger.mass * maxForce_massFactor;

            Vector2 v = challenger.velocity;

            float speed = v.magnitude;

            // Example: with const_K 10 and a speed of 3, the force is 90. A body of mass 0.1 with
            // a factor of 500 is capped at 50, so 50 is applied.
            float force = const_K * Mathf.Pow(speed, 2);
            force = Mathf.Min(force, force_max);

            // A body at rest normalizes to a zero vector, so no force is added.
            Vector2 against = new Vector2( v.x * -1 , v.y * -1).normalized;
            Vector2 final = against * force;
            
            challenger.AddForce(final);
        }


    }


} 
