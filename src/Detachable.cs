using UnityEngine;

/// <summary>
/// Adds nothing of its own; all behaviour comes from BreakableBase.
/// </summary>
public class Detachable : BreakableBase {
	// Use this for initialization
	protected override void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();
	}
}
