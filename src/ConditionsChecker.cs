/*
 * Combines child conditions with AND or OR, stopping as soon as the result is fixed. As an
 * ICondition, its own result can be inverted or nested in another checker.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConditionsChecker : ICondition 
{
    public enum Logic {AND, OR };
    public Logic logic = Logic.OR;
    public List<ICondition> conditions = new List<ICondition>();
    
    protected override bool _Check()
    {
        bool retorno = false;
        // An empty list gives false in both modes, before any inversion.
        if (conditions.Count > 0)
        {
            //usa somente uma condicao (logica OR)
            if (logic == Logic.OR)
            {
                retorno = false;
                foreach (ICondition condition in conditions)
                {
                    // Example: OR over false, true, false stops after the second condition, so the
                    // third is never checked.
                    retorno |= condition.Check();
                    if (retorno == true)
                    {
                        break;
                    }
                }
            }
                //usa todas as condicoes (logica AND)
            else if (logic == Logic.AND)
            {
                retorno = true;
                foreach (ICondition condition in conditions)
                {
                    retorno &= condition.Check();
                    if (retorno == false)
                    {
                        break;
                    }
                }
            }
        }
        return retorno;
    }
}
