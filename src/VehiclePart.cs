/*
 * Base for vehicle parts. In Awake it subscribes to the OnBreak event of every BreakableBase on
 * the same object, marks the part broken when any of them fires, and unsubscribes in OnDestroy.
 * Subclasses overriding Awake or OnDestroy must call the base method to keep that pairing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class VehiclePart : MonoBehaviourPhysic2D {

	public Vehicle vehicle;

	public Vector2 plugPoint = new Vector2(0,0);

	public List<GameObject> moveToRootParent = new List<GameObject>();
	public List<GameObject> moveToParent = new List<GameObject>();

	public List<Coupler> couplers = new List<Coupler>();

	protected bool _isBroken = false;

	private BreakableBase[] breakables;

	public bool IsBroken 
	{ 
		get 
		{ 
			return _isBroken; 
		} 
	}

	override protected void Awake()
	{
		base.Awake();

		this.breakables = this.gameObject.GetComponents<BreakableBase>();

		this.SignEvents();
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		// Any exception while unsubscribing is swallowed so teardown continues.
		try
		{
			this.UnsignEvents();
		}
		catch(UnityEngine.UnityException)
		{
		}
		catch(Exception)
		{
		}
	}

	private void SignEvents()
	{
		if(this.breakables != null )
		{
			foreach(BreakableBase breakable in this.breakables)
			{
				breakable.OnBreak += OnBreak;
			}
		}
	}

	private void UnsignEvents()
	{
		if(this.breakables != null )
		{
			foreach(BreakableBase breakable in this.breakables)
			{
				if(breakable != null)
				{
					breakable.OnBreak -= OnBreak;
				}
			}
		}
	}

	virtual protected void Update()
	{
	}

	virtual protected void OnBreak()
	{
		// This class never resets the flag.
		this._isBroken = true;
	}
}
