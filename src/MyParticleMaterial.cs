/*
 * Maps each GameObject to the component attached to it through a static dictionary shared by every
 * instance, so collision code can ask GetMaterialFor any object for its particle material, skid
 * audio and intensity. Awake registers the owner and OnDestroy unregisters it; each access locks
 * the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <remarks>
/// Esta classe define um material de particla escolhido pelo game designer
/// para usar em corpos que contenham esta propriedade anexada
/// </remarks>
[AddComponentMenu("AlnoRo/Particles/MyParticleMaterial")]
public class MyParticleMaterial : MonoBehaviour
{
    public Material particleMaterial;
    public AudioClip skiddingAudio;
    public float particlesIntensity = 1.0f;

    private static Dictionary<GameObject, MyParticleMaterial> _particleMaterials = new Dictionary<GameObject, MyParticleMaterial>();

    private static void IncludeObject(GameObject go, MyParticleMaterial particleMaterial)
    {
        lock (_particleMaterials)
        {
            // The indexer overwrites instead of throwing, so with two components on one GameObject
            // the later Awake wins.
            _particleMaterials[go] = particleMaterial;
            System.Threading.Monitor.Pulse(_particleMaterials);
        }
    }

    private static void RemoveObject(GameObject go, MyParticleMaterial particleMaterial)
    {
        lock (_particleMaterials)
        {
            if (_particleMaterials.ContainsKey(go))
                _particleMaterials.Remove(go);

            System.Threading.Monitor.Pulse(_particleMaterials);
        }
    }

    public static MyParticleMaterial GetMaterialFor(GameObject go)
    {
        MyParticleMaterial mi;
        lock (_particleMaterials)
        {
            // Unregistered objects leave mi null, which callers must handle.
            _particleMaterials.TryGetValue(go, out mi);
            System.Threading.Monitor.Pulse(_particleMaterials);
        }

        return mi;
    }

    void Awake()
    {
        IncludeObject(this.gameObject, this);
    }

    void OnDestroy()
    {
        RemoveObject(this.gameObject, this);
    }
}
