/*
 * Keeps this object at the chased object's position plus a world-space offset. Because of
 * ExecuteInEditMode, this update also runs in the editor. Awake and Start skip their work in edit
 * mode. Awake snaps the object once when setOn_Awake is set, and Start throws when there is no
 * chase object. SetWorldPosition turns a desired world position into the stored offset, so the
 * next update holds that spot.
 */
using UnityEngine;

    [ExecuteInEditMode]
    public class ChaserSimple : IChaserSimple 
    {
        public bool setOn_Awake; //util quando queremos chamar o setworldposition manualmente...
        public GameObject chaseObject;
        /// <summary>
        /// When true, the offset is ignored and the object sits on the chased object's position.
        /// </summary>
        public bool chaseCenterPosition = false;
        public Vector3 chasingPosition = new Vector3(0f, 0f, 0f);

        void Awake()
        {
            if (Application.isEditor && !Application.isPlaying)
                return;

            if (setOn_Awake == true)
            {
                UpdateChasingPosition();
            }
        }
        void Start()
        {
            if (Application.isEditor && !Application.isPlaying)
                return;

            if (null == chaseObject)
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
            if(chaseCenterPosition == true)
            {
                this.transform.position = chaseObject.transform.position;
            }
            else
            {
                this.transform.position = chaseObject.transform.position + chasingPosition;
            }
        }

        public override void SetWorldPosition(Vector3 newWorldPosition)
        {
            Vector3 newOffsetDistance = newWorldPosition - chaseObject.transform.position;
            chasingPosition = newOffsetDistance;
        }
    }
