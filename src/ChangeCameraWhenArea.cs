/*
 * Changes a camera's field of view while one chosen object is inside this trigger area. Entering
 * records the real time and starts a progress-based blend from the camera's original field of view
 * toward targetFieldOfView. It can also move the camera onto this object, with its CameraPlaying
 * component disabled meanwhile. Leaving blends the field of view back and re-enables that
 * component. Start reads the original value once. Pause and resume events switch this component
 * off and then restore its earlier enabled flag.
 */
using UnityEngine;

public class ChangeCameraWhenArea : MonoBehaviour 
{
    public CameraPlaying cameraPlayingBehavior;
    public GameObject who;
    public float targetFieldOfView = 1f;
	/// <summary>
	/// When set, the camera is also lerped from its position at entry to this object's position,
	/// and CameraPlaying stays off until exit.
	/// </summary>
	public bool aimThisObject;
	public float inChangingTime = 1f;
	public float outChangingTime = 1f;
    
    private float inAreaTime;
    private float outAreaTime;

    private bool enteringArea;
    private bool exitingArea;
    private float originalFieldOfView;
	private Vector3 inAreaCameraPosition = new Vector3(); 
    /// <summary>
    /// Saved on pause so that a component that was already off stays off after resume.
    /// </summary>
    private bool _enabledValueWhenPaused;


    // Use this for initialization
    void Awake()
    {
        GameEvents.instance.OnPause += new GameEvents.OnPauseEventHandler(OnGamePause);
        GameEvents.instance.OnResume += new GameEvents.OnResumeEventHandler(OnGameResume);
    }
    
    void OnDestroy()
    {
        // A new delegate with the same target and method compares equal, so these removals match
        // the additions made in Awake.
        GameEvents.instance.OnPause -= new GameEvents.OnPauseEventHandler(OnGamePause);
        GameEvents.instance.OnResume -= new GameEvents.OnResumeEventHandler(OnGameResume);
    }

    void OnGamePause()
    {
        _enabledValueWhenPaused = this.enabled;
        this.enabled = false;
    }

    void OnGameResume()
    {
        this.enabled = _enabledValueWhenPaused;
    }

    void Start()
    {
        if(null == who)
        {
            throw new UnityEngine.UnityException("Em [ChangeCameraWhenArea] setar o [who]");
        }
        if(null == cameraPlayingBehavior)
        {
            throw new UnityEngine.UnityException("Em [ChangeCameraWhenArea] setar o [cameraPlayingBehavior]");
        }
        if(null == cameraPlayingBehavior.GetComponent<Camera>())
        {
            throw new UnityEngine.UnityException("Em [ChangeCameraWhenArea] setar o [cameraPlayingBehavior] precisa estar junto a uma [Camera]");
        }
        originalFieldOfView = cameraPlayingBehavior.GetComponent<Camera>().fieldOfView;
    }

    // Update is called once per frame
    void Update()
    {
        if(enteringArea)
        {
			// Example: inChangingTime 1 and field of view 60 to 30: at 0.5 s progress is 0.5 and
			// the field of view is 45; from 1 s on it stays at 30.
			float progress = Mathf.Min((Time.realtimeSinceStartup - inAreaTime) / (inChangingTime), 1f);
			
            float fovVar = originalFieldOfView - ((originalFieldOfView - targetFieldOfView) * progress);
			cameraPlayingBehavior.GetComponent<Camera>().fieldOfView = fovVar;

			if(aimThisObject)
			{
				//LERP para posicionar a camera em cima do objeto
				Vector3 finalPosition = this.gameObject.transform.position;
				Vector3 curPosition = Vector3.Lerp(inAreaCameraPosition, finalPosition, progress);
				cameraPlayingBehavior.gameObject.transform.position = curPosition;
			}
        }
        else if(exitingArea && cameraPlayingBehavior.GetComponent<Camera>().fieldOfView != originalFieldOfView)
        {
			// The blend back starts from targetFieldOfView, not from the field of view the camera
			// had when the object left.
			float progress = Mathf.Min((Time.realtimeSinceStartup - outAreaTime) / (outChangingTime), 1f);
			
           	float fovVar = targetFieldOfView + ((originalFieldOfView - targetFieldOfView) * progress);
			// Snaps to the exact original value within 0.01 and clears exitingArea, so this branch
			// stops running.
			if(Mathf.Abs(originalFieldOfView - fovVar) < 0.01f)
			{
				cameraPlayingBehavior.GetComponent<Camera>().fieldOfView = originalFieldOfView;
               	exitingArea = false;
			}
			else
			{
               	cameraPlayingBehavior.GetComponent<Camera>().fieldOfView = fovVar;
			}
        }
        else
        {
            enteringArea = false;
            exitingArea = false;
        }
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (who == other.gameObject)
        {
			if(aimThisObject)
			{
				inAreaCameraPosition = 	cameraPlayingBehavior.gameObject.transform.position;
				cameraPlayingBehavior.enabled = false;
			}
            inAreaTime = Time.realtimeSinceStartup;
            outAreaTime = 0f;
            enteringArea = true;
            exitingArea = false;
        }
    }
    
    void OnTriggerExit2D(Collider2D other)
    {
        if (who == other.gameObject)
        {
            inAreaTime = 0.0f;
            outAreaTime = Time.realtimeSinceStartup;
            enteringArea = false;
            exitingArea = true;

			if(aimThisObject)
			{
				cameraPlayingBehavior.enabled = true;
			}
        }
    }
}
