/*
 * Abstract physics behaviour that receives the GameObject that broke through OnBreak.
 */
using UnityEngine;

public abstract class IOnBreakListener : MonoBehaviourPhysic2D {

	public abstract void OnBreak(GameObject objectBroken);
}
