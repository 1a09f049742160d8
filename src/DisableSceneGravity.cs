/*
 * Sets global 2D physics gravity to zero while this component exists and restores the saved value
 * when it is destroyed.
 */
using UnityEngine;

public class DisableSceneGravity : MonoBehaviour 
{
	private Vector2				gravityBefore= new Vector2(0,0);
	
	void Awake () 
	{
		gravityBefore			=	Physics2D.gravity;
		Physics2D.gravity		=	new Vector2(0,0);
	}
	//--------------
	void  OnDestroy()
	{
		Physics2D.gravity = gravityBefore;
	}
}
