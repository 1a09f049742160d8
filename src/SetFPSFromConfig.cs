/*
 * Sets the target frame rate from the player's quality FPS option on Awake.
 */
using UnityEngine;

public class SetFPSFromConfig : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = GameData.PlayerOptions.quality.FPS;
    }
}
