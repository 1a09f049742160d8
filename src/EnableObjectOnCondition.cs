/*
 * Activates or deactivates its own GameObject from a condition's result on Awake, OnEnable or
 * both. It throws when the condition is missing at that point.
 */
using UnityEngine;

public class EnableObjectOnCondition : MonoBehaviour 
{
    public ICondition condition;
	
    public bool onAwake;
    public bool onEnable = true;
    
    
	void Awake () 
    {
		if(true == onAwake)
        {
            if(null == condition)
            {
                throw new UnityException("Falta o [condition] no [EnableObjectOnCondition]");
            }
            Execute();
        }
	}

    void OnEnable () 
    {
		if(true == onEnable)
        {
            if(null == condition)
            {
                throw new UnityException("Falta o [condition] no [EnableObjectOnCondition]");
            }
            Execute();
        }
	}

    void Execute()
    {
        bool active = condition.Check();
        // Deactivating the object also stops this component, so it runs again only when something
        // reactivates the object.
        gameObject.SetActive(active);
    }
}
