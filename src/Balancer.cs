/*
 * A car part held by a hinge or slider joint whose connected anchor can be moved at runtime; Start
 * requires the joint.
 */
using UnityEngine;

public class Balancer : CarPart {
	
	public Joint2D joint;
	
	protected override void Awake ()
	{
		base.Awake ();
		base.ValidateExistsBody2D();
	}
	
	protected override void Start ()
	{
		base.Start ();

		if(null == this.joint)
		{
			throw new UnityException("No objeto " + this.gameObject.name + ". Setar o joint no [Balancer]");
		}
	}


	/// <summary>
	/// Only the joint type that matches its cast is updated. When the part has a body, it is also
	/// moved to the anchor's world point, which needs joint.connectedBody set.
	/// </summary>
	public void SetPosition(Vector2 newPos)
	{
		HingeJoint2D hj = this.joint as HingeJoint2D;

		if(null != hj)
		{
			hj.connectedAnchor = newPos;
		}
		
		SliderJoint2D sj = this.joint as SliderJoint2D;
		
		if(null != sj)
		{
			sj.connectedAnchor = newPos;
		}

		if(null != this.body2D)
		{

			GameObject parent = joint.connectedBody.gameObject;

			//Transforma o ponto Local do Balancer, para o ponto vis<EFBFBD>vel no mapa do jogo.
			Vector3 parentPoint = parent.transform.TransformPoint( newPos );

			this.gameObject.transform.position = parentPoint;
		}
	}
	
}
