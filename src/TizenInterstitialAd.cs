/*
 * Component with no members; attaching it adds nothing beyond MonoBehaviour.
 */
using UnityEngine;

public class TizenInterstitialAd : MonoBehaviour
{
}
