/*
 * Sets its own GameObject active when Unity calls Awake.
 */
using UnityEngine;

public class EnableOnAwake : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(true);
    }
}
