/*
 * Shows an instruction object that destroys itself after maxTimeShow seconds of real time. It goes
 * sooner if none of the level's three objectives is still marked as new to the player.
 */
using UnityEngine;

public class Instruction_Pause : MonoBehaviour 
{
    public float startTime;
    public float maxTimeShow = 8.0f;
    // Use this for initialization
	void Start() 
    {
        startTime = Time.realtimeSinceStartup;	
	}
	
	// Update is called once per frame
	void Update() 
    {
        // Both checks can pass in the same frame; Destroy only takes effect at the end of the
        // frame, so calling it twice does no harm.
        if (Time.realtimeSinceStartup - startTime > maxTimeShow)
        {
            Object.Destroy(this.gameObject);
        }

        if (false == GameFlags.LevelController.levelDetails.objective1.NewToPlayer &&
            false == GameFlags.LevelController.levelDetails.objective2.NewToPlayer &&
            false == GameFlags.LevelController.levelDetails.objective3.NewToPlayer)
        {
            Object.Destroy(this.gameObject);
        }
	}
}
