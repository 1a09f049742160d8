/*
 * Same registry pattern for rail terrain: a static dictionary from GameObject to its component,
 * filled in Awake, emptied in OnDestroy and read under a lock by GetMaterialFor.
 * WheelOnRailSkidding treats a touched object as rail only when this lookup returns non-null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <remarks>
/// Esta classe define um material de particla escolhido pelo game designer
/// para usar em corpos que contenham esta propriedade anexada
/// </remarks>
[AddComponentMenu("AlnoRo/Particles/RailSkiddingMaterial")]
public class RailSkiddingMaterial : MonoBehaviour
{
    public Material particleMaterial;
    public AudioClip skiddingAudio;
    public float particlesIntensity = 1.0f;

    private static Dictionary<GameObject, RailSkiddingMaterial> _particleMaterials = new Dictionary<GameObject, RailSkiddingMaterial>();

    private static void IncludeObject(GameObject go, RailSkiddingMaterial particleMaterial)
    {
        lock (_particleMaterials)
        {
            // Assignment rather than Add keeps a duplicate registration from throwing; the newest
            // instance replaces the old.
            _particleMaterials[go] = particleMaterial;
            System.Threading.Monitor.Pulse(_particleMaterials);
        }
    }

    private static void RemoveObject(GameObject go, RailSkiddingMaterial particleMaterial)
    {
        lock (_particleMaterials)
        {
            if (_particleMaterials.ContainsKey(go))
                _particleMaterials.Remove(go);

            System.Threading.Monitor.Pulse(_particleMaterials);
        }
    }

    public static RailSkiddingMaterial GetMaterialFor(GameObject go)
    {
        RailSkiddingMaterial mi;
        lock (_particleMaterials)
        {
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
        // The key is removed whichever instance is destroyed, so destroying one of two components
        // on the same object drops the entry for both.
        RemoveObject(this.gameObject, this);
    }
}
