using UnityEngine;

public class ActiveOnPlay : MonoBehaviourPhysic2D
{
    /// <summary>
    /// se TRUE, ira desativar o GameObject e ativa-lo somente depois do play
    /// </summary>
    public bool EnableGameObject;

    // Use this for initialization
    void Start()
    {
        // The GameObject is hidden in Start only when EnableGameObject is set; the subscription
        // below still runs on the inactive object.
        if (EnableGameObject)
        {
            gameObject.SetActive(false);
        }

        // congelar se tiver
        if (null != this.body2D)
        {
            // deixar congelado ate mais tarde
            this.body2D.isKinematic = true;
        }

        GameEvents.instance.OnStartPlay += OnStartPlay;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnStartPlay -= OnStartPlay;
    }

    private void OnStartPlay()
    {
        if (null != this.body2D)
        {
            // habilitar
            this.body2D.isKinematic = false;
        }

        if (EnableGameObject)
        {
            gameObject.SetActive(true);
        }
    }



}
