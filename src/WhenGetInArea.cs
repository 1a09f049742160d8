using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger area that switches the given objects on or off while target is inside it, and can close
/// itself after the first exit.
/// </summary>
public class WhenGetInArea : MonoBehaviour 
{
    /// <summary>
    /// Quando target entrar nesta arena, entao os objetos em enableObjects sao 
    /// habilitados
    /// </summary>
    public GameObject target;

    /// <summary>
    /// Objetos que serao habilitados quando o chaser entrar nesta arena
    /// </summary>
    public List<GameObject> enableObjects = new List<GameObject>();

    /// <summary>
    /// Objetos que serao desabilitados quando o chaser entrar nesta arena
    /// </summary>
    public List<GameObject> disableObjects = new List<GameObject>();

    /// <summary>
    /// Lista de objeto que serao destruidos quando o chaser sair desta arena
    /// </summary>
    public List<GameObject> destroyOnExit = new List<GameObject>();

    /// <summary>
    /// Se verdadeiro, entao o ciclo comeca apenas na primeira vez que o target entra nesta arena.
    /// Se falso, eh um ciclo de um loop infinito, que vai e volta
    /// </summary>
    public bool justOnce = true;

    /// <summary>
    /// Se verdadeiro, aqui aplica-se logo depois de primeiro destroyOnExit
    /// e este componente eh destruido junto com o objeto.
    /// Se falso, fica inativo e este objeto eh mantido apenas desabilitado, mas a tag eh retirada.
    /// </summary>
    public bool destroyAfterComplete = true;

	// Use this for initialization
	void Start() 
    {
	}
	
	// Update is called once per frame
	void Update() 
    {
	}

    public void OnTriggerEnter2D(Collider2D collider)
    {
        // Only the exact target GameObject counts; colliders on its children do not. Unity sends
        // trigger messages to a disabled script too, so a closed cycle checks enabled.
        if (enabled && collider.gameObject == target)
        {
            Debug.Log("WhenGetInArea: Target ENTROU");
            EnableObjects(true);
        }
    }

    public void OnTriggerExit2D(Collider2D collider)
    {
        if (enabled && collider.gameObject == target)
        {
            Debug.Log("WhenGetInArea: Target SAIU"); 
            // On exit the state is swapped back: enableObjects are turned off and disableObjects
            // are turned on again.
            EnableObjects(false);
            if (justOnce)
            {
                Debug.Log("WhenGetInArea: CICLO FECHADO");
                // The handlers check enabled, so this closes the cycle even if the object is kept.
                this.enabled = false;
                foreach (GameObject obj in destroyOnExit)
                {
                    Object.Destroy(obj);
                }
                if (destroyAfterComplete)
                {
                    Debug.Log("WhenGetInArea: AUTO DESTROY");
                    Object.Destroy(this.gameObject);
                }
            }
        }
        
    }

    void EnableObjects(bool enable)
    {
        foreach (GameObject obj in enableObjects)
        {
            // A destroyed or null entry in either list throws here and stops the rest of the loop.
            obj.SetActive(enable);
        }

        foreach (GameObject obj in disableObjects)
        {
            obj.SetActive(!enable);
        }
    }
}
