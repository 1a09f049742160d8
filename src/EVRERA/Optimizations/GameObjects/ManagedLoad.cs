/*
 * Abstract MonoBehaviour whose subclasses define a managed wake-up step, how to apply custom
 * properties, and how to compare with and copy from another TBehaviour.
 */
using UnityEngine;

namespace EVRERA.Optimizations.GameObjects
{
    public abstract class ManagedLoad<TBehaviour> : MonoBehaviour , IManagedLoad<TBehaviour>  
    {
        public abstract void Awake_Managed();

        public abstract void ApplyCustomProperties();

        public abstract bool IsTheSameType(TBehaviour other);

        public abstract bool HasDifferences(TBehaviour other);

        public abstract void CopyPropertiesFrom(TBehaviour other);
    }
}
