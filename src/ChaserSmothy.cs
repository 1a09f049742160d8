/*
 * Eases this object toward a target every frame by lerping a fraction of the remaining distance.
 * It stops moving within minDistance and disables itself once the target is null.
 */
using UnityEngine;

    public class ChaserSmothy : MonoBehaviour 
    {

        public GameObject target;
        public float dampTimeNear = 8.0f;
        public float nearDistance = 8.0f;
        public float dampTimeFar = 3.0f;
        public float minDistance = 0.01f;

        float currentDistance = 0.0f;
        float currentDampTime = 0.0f;

        void Update()
        {
            if (target != null)
            {
                currentDistance = Vector3.Distance(gameObject.transform.position, target.transform.position);
                
                if (currentDistance > minDistance)
                {
                    // Example at 60 fps: rate 8 covers about 13% of the gap per frame and rate 3
                    // about 5%; with the defaults the faster near rate applies within
                    // nearDistance.
                    currentDampTime = currentDistance < nearDistance ? dampTimeNear : dampTimeFar;
                    transform.position = Vector3.Lerp(gameObject.transform.position, target.transform.position, Time.deltaTime * currentDampTime);
                }
            }
            else
            {
                this.enabled = false; 
            }
        }
    }
