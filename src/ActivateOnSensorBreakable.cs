using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Essa classe adiciona um comportamento no objeto atual para que outro objeto que configurarmos
/// Ative/Desative ou Lance alguns scripts como, RigidBody<?>, Collider<?>, Joint<?>
/// </summary>
public class ActivateOnSensorBreakable : MonoBehaviour
{
    [Tooltip("Marque para que o objeto quebre quando entrar na area")]
    public bool forceBrake;
    public List<GameObject> expectedObjects = new List<GameObject>();
    public List<BreakableBase> enableComponents = new List<BreakableBase>();

    //Cache
    private HashSet<GameObject> _expectedObjects = new HashSet<GameObject>();


    /// <summary>
    /// Copies the list into a set once; entries added to expectedObjects after Awake are never
    /// matched.
    /// </summary>
    private void Awake()
    {
        foreach (var item in expectedObjects)
        {
            _expectedObjects.Add(item);
        }
    }
    private void OnEnable()
    {
    }
    void Start()
    {
    }
    void Update()
    {
    }

    //Aplica os comportamentos/comandos na entrada
    private void ActionEnter()
    {
        // Every entry is enabled and breakNow is set, so with forceBrake off any earlier true
        // value is cleared.
        foreach (var item in enableComponents)
        {
            item.enabled = true; //fragment
            item.breakNow = forceBrake; //quebra na hora
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Fires on every entry of a listed object, not only the first one.
        if (_expectedObjects.Contains(other.gameObject))
        {
            ActionEnter();
        }
    }
}
