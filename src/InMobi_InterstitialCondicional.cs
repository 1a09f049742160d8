/*
 * Component whose OnEnable has no body, so enabling it does nothing.
 */
using UnityEngine;

public class InMobi_InterstitialCondicional : MonoBehaviour
{
    private void OnEnable()
    {
    }
}
