/*
 * Places this object at chasingPosition taken in the chased object's local space, so the offset
 * turns and scales with that object. Nothing happens while chaseObject is null.
 */
using UnityEngine;

    public class ChaserLocal : ChaserSimple 
    {

        void Start()
        {

        }
        
        override protected void UpdateChasingPosition()
        {
            if(null != chaseObject)
            {
                Vector3 worldPosition = chaseObject.transform.TransformPoint(chasingPosition);
                gameObject.transform.position = worldPosition;
            }
        }
    }
