using UnityEngine;

/// <summary>
/// Reminder for objective 2, shown until the player has seen that objective.
/// </summary>
public class SeeObjective2 : MonoBehaviour 
{
	void Start() 
    {
	}
	
	// Update is called once per frame
	void Update() 
    {
        if (false == GameFlags.LevelController.levelDetails.objective2.NewToPlayer)
        {
            Object.Destroy(this.gameObject);
        }	
	}
}
