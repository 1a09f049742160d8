using UnityEngine;

/// <summary>
/// Propocionar algum code para dar startLate
/// </summary>
public abstract class MonoBehaviorStartLate : MonoBehaviourPhysic2D
{
    /// <summary>
    /// Essa funcao sera dada no lugar do Start()
    /// Ou seja, o monobehavior nem tem o StartLate implementado
    /// </summary>
    public abstract void StartLate();


}
