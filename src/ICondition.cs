/*
 * Base for checks: subclasses implement _Check, and callers use Check, which flips the result when
 * InvertLogic is set.
 */
using UnityEngine;

public abstract class ICondition : MonoBehaviour 
{
    public bool InvertLogic = false;
    public bool Check()
    {
        bool result = _Check();
        if (InvertLogic == true)
        {
            return !result;
        }
        else
        {
            return result;
        }
    }
    
    protected abstract bool _Check();
}
