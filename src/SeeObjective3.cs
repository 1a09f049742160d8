using UnityEngine;

/// <summary>
/// Reminder for objective 3, shown until the player has seen that objective.
/// </summary>
public class SeeObjective3 : MonoBehaviour 
{
	void Start() 
    {
	}
	
	// Update is called once per frame
	void Update() 
    {
        if (false == GameFlags.LevelController.levelDetails.objective3.NewToPlayer)
        {
            Object.Destroy(this.gameObject);
        }	
	}
}
