/*
 * Keeps its GameObject only on platforms listed in onlyIn and destroys it at Awake everywhere
 * else. With an empty list, it is destroyed on every platform.
 */
using UnityEngine;
using System.Collections.Generic;
using AlnoRo.Platform;
public class EnableInPlatform : MonoBehaviour {
    public List<RuntimePlatform> onlyIn = new List<RuntimePlatform>();

    void Awake () {
        if (!onlyIn.Contains(Application.platform)){
            Destroy (gameObject);
        }

    }
	
}
