/*
 * Destroys its whole GameObject at Awake when the current platform is in destoyIn. With an empty
 * list, the object is kept on every platform.
 */
using UnityEngine;
using System.Collections.Generic;
using AlnoRo.Platform;
public class DestroyInPlatform : MonoBehaviour {
    public List<RuntimePlatform> destoyIn = new List<RuntimePlatform>();

    void Awake () {
        if (destoyIn.Contains (Application.platform)) {
            Destroy (gameObject);
        }
    }
}
