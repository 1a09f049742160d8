/*
 * Keeps this object's X at the chased object's X plus chasingPositionX every frame, leaving Y and
 * Z as they are. By default the main camera is chased and replaces any assigned object.
 */
using UnityEngine;

    public class ChaserSimpleX : MonoBehaviour 
    {
        public bool chaseMainCamera = true;
        public GameObject chaseObject;
        public float chasingPositionX;
        /// <summary>
        /// Reused every frame to set all three coordinates in one call.
        /// </summary>
        private Vector3 newPosition = new Vector3();

        void Start()
        {
            if(chaseMainCamera == true)
            {
                chaseObject = Camera.main.gameObject;
            }
            if(null == chaseObject)
            {
                throw new UnityException("O script de perseguicao \"ChaserSimple\" precisa de um GameObject associado");
            }
        }
        
        protected void Update()
        {
            UpdateChasingPosition();
        }

        virtual protected void UpdateChasingPosition()
        {
            newPosition.Set(chaseObject.transform.position.x + chasingPositionX, gameObject.transform.position.y, gameObject.transform.position.z);
            gameObject.transform.position = newPosition;
        }
    }
