/*
 * Component whose Awake has no body, so adding it does nothing.
 */
using UnityEngine;

public class TizenADsInitializer : MonoBehaviour
{
    void Awake()
    {
    }
}
