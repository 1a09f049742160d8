/*
 * Base for chasers that can be given a new resting point in world coordinates.
 */
using UnityEngine;

    public abstract class IChaserSimple : MonoBehaviour
    {
        public abstract void SetWorldPosition(Vector3 newWorldPosition);
    }
