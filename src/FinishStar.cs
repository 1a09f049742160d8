/*
 * When the level has finished, shows whether objective 2 or 3 was completed. Each time the object
 * is enabled, it swaps between the pending and completed sprites and turns particle emission on or
 * off to match.
 */
using UnityEngine;

public class FinishStar:MonoBehaviour
{
	public int objectiveID;
	public Sprite pendingStar;
	public Sprite completedStar;
	public ParticleEmitter particles;

	void Start()
	{
		if(pendingStar==null || completedStar==null || null==particles){
			throw new UnityException("Faltando o algum objeto no [FinishStar]");
		}
		if(objectiveID<2 || objectiveID>3){
			throw new UnityException("Em [FinishStar] o [objectiveID] deve ser 2 ou 3");
		}
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so on the first enable the checks in Start have not run
	/// yet; the null checks below cover that case.
	/// </summary>
	void OnEnable()
	{
		if(GameFlags.levelFinished){
			ObjectiveGeneric objective=GameFlags.LevelController.getObjective(objectiveID);
			if(null!=objective){
				SpriteRenderer sp=gameObject.GetComponent<SpriteRenderer>();
                if (objective.objectiveInfo.completed) {
                    if (sp != null)
                        sp.sprite = completedStar;
                    if (particles != null)
                        particles.emit = true;
                }
                else {
                    if (sp != null)
                        sp.sprite = pendingStar;
                    if (particles != null)
                        particles.emit = false;
                }
			}
		}
	}
}
