using UnityEngine;

/// <summary>
/// Base class for tutorial instructions. It adds a ChaserSimple so the instruction follows the main
/// camera with the chasingPosition offset.
/// </summary>
public class InstructionBase : MonoBehaviour 
{
    public Vector3 chasingPosition = new Vector3(0.0f, 0.0f, 0.0f);

    protected virtual void Start()
    {
        // A new ChaserSimple is added on every Start; subclasses must call base.Start() to get it.
        ChaserSimple chase = gameObject.AddComponent<ChaserSimple>();
        if (null != chase)
        {
            // Requires a camera tagged MainCamera; Camera.main is null otherwise.
            chase.chaseObject = Camera.main.gameObject;
            chase.chasingPosition = chasingPosition;
        }
    }
	
	// Update is called once per frame
    protected virtual void Update()
    {
        /// ---------------------------------------------------------------------------
        /// Estes sao para scripts derivados
        /// Nao use este objeto diretamente, ele eh apenas o inicio da cadeia dos objetos
        /// nao inclua lógica nesta classe
        /// ---------------------------------------------------------------------------
    }

}
