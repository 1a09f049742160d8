/*
 * When the configured object enters this trigger, points the playing and finish camera behaviors
 * at newTarget. Start throws unless whoEnter and a newTarget with a Rigidbody2D are set.
 */
using UnityEngine;

public class ChangeTargetWhenArea : MonoBehaviour 
{
	public CameraPlaying cameraPlayingBehavior;
	public CameraFinish cameraFinishBehavior;
	public GameObject whoEnter;
	public GameObject newTarget;

    void Start()
    {
		if(null == whoEnter)
		{
			throw new UnityEngine.UnityException("Em [ChangeCameraWhenArea] setar o [whoEnter]");
		}
		if(null == newTarget)
		{
			throw new UnityEngine.UnityException("Em [ChangeCameraWhenArea] setar o [newTarget]");
		}
		if(null == newTarget.GetComponent<Rigidbody2D>())
		{
			throw new UnityEngine.UnityException("Em [ChangeCameraWhenArea] o [newTarget] precisa ter um RigidBody2D");
		}
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (whoEnter == other.gameObject)
        {
			// Either camera behavior may be left unassigned; only the assigned ones are
			// retargeted.
			if(null != cameraPlayingBehavior)
			{
				cameraPlayingBehavior.SetTarget(newTarget);
			}
			if(null != cameraFinishBehavior)
			{
				cameraFinishBehavior.SetTarget(newTarget);
			}
		}
    }
}
