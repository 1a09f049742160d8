using UnityEngine;

/// <summary>
/// Base of the components that reapply an appearance on demand.
/// </summary>
public abstract class AppearanceRefresher : MonoBehaviour
{
	public abstract void ApplyNow();
}
