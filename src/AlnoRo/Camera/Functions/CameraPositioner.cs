using System;
using System.Collections.Generic;

namespace AlnoRo.Camera.Functions
{
    public class CameraPositioner : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Lista de configurações de cada plataforma
        /// </summary>
        public List<CameraPlatformSetting> settings = new List<CameraPlatformSetting>();


        [Serializable]
        public class CameraPlatformSetting
        {
            /// <summary>
            /// Aplicar somente na plataforma descrita
            /// </summary>
            public UnityEngine.RuntimePlatform platform = UnityEngine.RuntimePlatform.Android;
            /// <summary>
            /// Criar a rotacao da camera conforme definicao abaixo
            /// </summary>
            public UnityEngine.Vector3 eulerRotation = new UnityEngine.Vector3(0, 0, 0);
        }



        private void Awake()
        {
            foreach(CameraPlatformSetting platSetting in this.settings)
            {
                // Every entry matching the running platform is applied in list order, so with
                // duplicates the last one wins.
                if(platSetting.platform == UnityEngine.Application.platform)
                {
                    this.Apply(platSetting);
                }
            }
        }

        private void Apply(CameraPlatformSetting config)
        {
            // Sets world rotation, overriding any rotation set on the object in the scene.
            this.gameObject.transform.eulerAngles  = config.eulerRotation;
        }
    }
}
