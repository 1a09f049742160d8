/*
 * Keeps this object's X and Y at the chased object's position plus chasingPosition, leaving Z
 * unchanged. The main camera is the default target, and Start throws when no target is found.
 */
using UnityEngine;

    public class ChaserSimple2D : MonoBehaviour
    {
        public bool chaseMainCamera = true;
        public GameObject chaseObject;
        public Vector2 chasingPosition = new Vector2(0f, 0f);

        void Start()
        {
            if (chaseMainCamera == true)
            {
                // Replaces any assigned chaseObject whenever chaseMainCamera is true.
                chaseObject = Camera.main.gameObject;
            }
            if (null == chaseObject)
            {
                throw new UnityException("O script de perseguicao \"ChaserSimple\" precisa de um GameObject associado. Objeto[" + this.gameObject.name + "]");
            }
        }

        protected void Update()
        {
            UpdateChasingPosition();
        }

        virtual protected void UpdateChasingPosition()
        {
            // Any exception while following, such as a destroyed target, disables the component
            // instead of recurring every frame.
            try
            {
                Vector3 cameraPosition = chaseObject.transform.position;
                Vector3 pos = transform.position;
                pos.x = cameraPosition.x + chasingPosition.x;
                pos.y = cameraPosition.y + chasingPosition.y;
                transform.position = pos;
            }
            catch(System.Exception)
            {
                this.enabled = false;
            }
        }
    }
