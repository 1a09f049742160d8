/*
 * Cuts a chain loose when it breaks. The break callback disables the joint each female coupler
 * made to the chain and clears each coupler's forced connection. It then removes the release
 * button component found under the chain, so the button can no longer act.
 */
using UnityEngine;

public class Chain : IOnBreakListener
{
    public CouplerFemale couplerFemale1;
    public CouplerFemale couplerFemale2;
    
	/// <summary>
	/// Stops with an exception when either coupler is unassigned, because OnBreak uses both without
	/// checking them.
	/// </summary>
	void Start ()
    {
		if (null == couplerFemale1)
        {
            throw new UnityException("[Chain] precisa do  [couplerFemale1] Objeto->(" + base.gameObject.name + ")");
        }
		if (null == couplerFemale2)
        {
            throw new UnityException("[Chain] precisa do  [couplerFemale2] Objeto->(" + base.gameObject.name + ")");
        }
	}

	override public void OnBreak(GameObject objectBroken)
	{
        Joint2D joint1 = couplerFemale1.GetJointCreatedToChain();
        if (joint1 != null)
        {
            joint1.enabled = false;
        }
		couplerFemale1.forceConnectionWith = null;

        Joint2D joint2 = couplerFemale2.GetJointCreatedToChain();
        if (joint2 != null)
        {
            joint2.enabled = false;
        }
		couplerFemale2.forceConnectionWith = null;

        // Destroying the component removes only the button script and leaves its GameObject in
        // place.
        if (null != base.gameObject.GetComponentInChildren<CorrenteGuinchoBotao>())
        {
            GameObject.Destroy(base.gameObject.GetComponentInChildren<CorrenteGuinchoBotao>());
        }
      
	}

}
