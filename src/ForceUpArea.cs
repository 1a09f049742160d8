/*
 * Pushes rigidbodies in the trigger up and to the right while their vertical speed is below 1.
 * Squaring the speed makes a fall add to the push: with mass 2 and vertical speed -3, the force is
 * (5, 2*40+9 = 89).
 */
using UnityEngine;

public class ForceUpArea : MonoBehaviour
{

	void OnTriggerEnter2D(Collider2D collider)
	{
		applyEffect (collider);
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		applyEffect (collider);
	}

	void applyEffect(Collider2D collider)
	{
		Rigidbody2D el = collider.gameObject.GetComponent<Rigidbody2D>();
		if (el != null)
		{
			if (el.velocity.y < 1)
			{
                float massForce = ((el.mass * 40) + (Mathf.Pow(el.velocity.y ,2)));

                el.AddForce (new Vector2 (5, massForce));
			}
		}
	}
}
