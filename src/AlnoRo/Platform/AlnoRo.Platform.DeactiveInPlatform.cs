/*
 * Switches off this component's GameObject whenever Execute is called.
 */
using UnityEngine;

namespace AlnoRo.Platform
{
    public class DeactiveInPlatform : InPlatformBase

    {
        public override void Execute()
        {
            this.gameObject.SetActive(false);
        }
    }
}
