/*
 * Starts the assigned camera observer automatically when the scene starts and listens for its
 * completion event, unsubscribing on destroy. Start throws if no observer is assigned. The
 * completion handler has an empty body.
 */
using UnityEngine;

public class StoryController : MonoBehaviour
{
    public CameraObserver cameraObserver;

    void Start ()
    {
        if (this.cameraObserver == null)
        {
            throw new UnityException("[StoryController].[cameraObserver] esta nulo!!");
        }

        this.cameraObserver.automaticStart = true;
        cameraObserver.enabled = true;

        GameEvents.instance.OnCameraObserverDone += OnFinishCameraObserver;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnCameraObserverDone -= OnFinishCameraObserver;
    }

	void Update ()
    {
	
	}

    public void OnFinishCameraObserver(PlayerNumber playerNumber)
    {
    } 

}
