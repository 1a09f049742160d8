/*
 * Copies who's world rotation onto this object every frame.
 */
using UnityEngine;

    public class CopyAngleFrom : MonoBehaviour 
    {

        public GameObject who;
    
        void Update()
        {
            transform.rotation = who.transform.rotation;
        }
    }
