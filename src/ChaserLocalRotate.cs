/*
 * Adds to the local-space chase by copying the chased object's world rotation every update. Start
 * throws when chaseObject is unset, because the rotation copy reads it after the base null check.
 */
using UnityEngine;

    public class ChaserLocalRotate : ChaserLocal
    {
        private Quaternion otherRotationCopy = new Quaternion();

        void Start()
        {
            if(null == chaseObject)
            {
                throw new UnityException("O script de perseguicao \"ChaserLocalRotate\" precisa de um GameObject associado");
            }
        }
        override protected void UpdateChasingPosition()
        {
            base.UpdateChasingPosition();
            otherRotationCopy = chaseObject.transform.rotation;
            gameObject.transform.rotation = otherRotationCopy;
        }
    }
