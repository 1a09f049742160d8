using UnityEngine;

/// <summary>
/// Reminder for objective 1, shown until the player has seen that objective.
/// </summary>
public class SeeObjective1 : MonoBehaviour 
{
	void Start() 
    {
	}
	
	// Update is called once per frame
	void Update() 
    {
        if (false == GameFlags.LevelController.levelDetails.objective1.NewToPlayer)
        {
            Object.Destroy(this.gameObject);
        }	
	}
}
