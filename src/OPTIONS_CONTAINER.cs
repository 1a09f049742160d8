/*
 * Collects the option controls whose container ID matches this one and turns mouse or touch
 * releases into selections through a camera raycast. It republishes each option change as events.
 * Controls are gathered once in Start, and each one gets this object as its listener, so their
 * Select calls come back through OnOptionChange. Click handling and event raising both wait until
 * ContainerActive is set, which lets owners set initial selections silently before they subscribe.
 */
using UnityEngine;
using System.Collections.Generic;

public class OPTIONS_CONTAINER : MonoBehaviour, IOnOptionChangedListener
{
    public delegate void OnOptionChangedHandler(IOptionControl optionChanged);
	public delegate void OnOptionSelectedHandler(IOptionControl optionSelected);

    public event OnOptionChangedHandler OnOptionChangeEvent;
    public event OnOptionSelectedHandler OnOptionSelectedEvent;
    public Camera cameraUsed;
    /// <summary>
    /// Optional worker: while it is busy and not almost done, clicks are ignored.
    /// </summary>
    public IWorker waitThisWorker;

    public float  Buttons_Z_Axis;
	public string containderID = string.Empty;
	public bool   isUniqueOption = true;
    public bool useRayCast3D = true;
    public float ray3D_Z_Origin = -5f;
    public float ray3D_Z_Distance = 205f;


	private List<IOptionControl> controlsList = new List<IOptionControl>();
    private bool _containerActive;

	/// <summary>
	/// Write-only. Activating also enables the controls' sound effects, and deactivating mutes
	/// them.
	/// </summary>
	public bool ContainerActive 
	{ 
		set 
		{ 
			this._containerActive = value;
			this.EnableSoundEffects(this._containerActive);
		} 
	}

	void Awake()
	{
		if(this.cameraUsed == null)
		{
			throw new UnityException("Configure a camera do botao " + "OPTIONS_CONTAINER" + " para processar o TOUCH");
		}
	}

	void Start ()
	{
		FindMyControls();
		// Makes touches report as mouse button 0, so the mouse check in Update handles them too.
		Input.simulateMouseWithTouches = true;
	}

	void FindMyControls()
	{
		this.controlsList.Clear();

		// Only active objects in loaded scenes are found, so controls enabled later are never
		// registered.
		IOptionControl[] allControls = FindObjectsOfType<OptionControl>();
		if(allControls != null)
		{
			foreach(IOptionControl iControl in allControls)
			{
				if(iControl.GetContainerID() == this.containderID)
				{
					this.controlsList.Add(iControl);
					iControl.SetListener(this);
				}
			}
		}
	}

	public void EnableSoundEffects(bool flagEnable)
	{
		foreach(IOptionControl c in this.controlsList)
		{
			c.EnableSoundEffects(flagEnable);
		}
	}

	/// <summary>
	/// Returns false when no registered control has the key. Otherwise it selects the control under
	/// the same rules as a click.
	/// </summary>
	public bool SetSelected(string optionKey)
	{
		IOptionControl control = this.FindOptionControl(optionKey);
		if(control != null)
		{
			this._SelectThis(control);
			return true;
		}
		return false;
	}

	private void _SelectThis(IOptionControl control)
	{
		if(this.isUniqueOption)
		{
			// Clearing every control fires a change for each one that was selected. Clicking the
			// option that is already selected clears it and then reselects it, firing two changes.
			this.UnSelectAll();
			control.Select(true);
		}
		else
		{
			bool beforeSelected = control.IsSelected;
			// In multi-select mode a click toggles the control.
			control.Select(! beforeSelected);
		}
	}

	private IOptionControl FindOptionControl(string optionKey)
	{
		IOptionControl controlFound = null;
		foreach(IOptionControl c in this.controlsList)
		{
			// When keys repeat, the first registered control with the key wins.
			if(c.GetOptionKey() == optionKey)
			{
				controlFound = c;
				break;
			}
		}
		return controlFound;
	}

	public void UnSelectAll()
	{
		foreach(IOptionControl c in this.controlsList)
		{
			c.Select(false);
		}
	}


    private bool WaitForeingWorker()
    {
        // Casting to UnityEngine.Object makes a destroyed worker count as absent, through Unity's
        // null comparison.
        if ((null == (Object)this.waitThisWorker) || (! this.waitThisWorker.IsWorkingNow()))
        {
            return true;
        }
        else
        {
            return this.waitThisWorker.IsWorkingNow_AlmostDone();
        }
    }

	void Update ()
	{
        // Skip processing processing
        if (!this._containerActive)
            return;

        // Acts only on the frame the primary button or a touch is released.
        if(this.WaitForeingWorker() && Input.GetMouseButtonUp(0))
		{
            Vector3 position = Input.mousePosition;
            GameObject touchHitObject = null;
            if (this.useRayCast3D)
            {
                touchHitObject = this.ProcessTouchWithRayCast3D(position);
            }
            else
            {
                touchHitObject = this.ProcessTouchWithRayCast2D(position);
            }

            if (null != touchHitObject)
            {
                // Hits on objects without an OptionControl, or on controls from another container,
                // are ignored.
                IOptionControl control = touchHitObject.GetComponent<OptionControl>();
                if (control != null)
                {
                    if (control.GetContainerID() == this.containderID)
                    {
                        this._SelectThis(control);
                    }
                }
            }
		}
	}

	public void OnOptionChange(IOptionControl optionChanged)
	{
        // Changes made while inactive are dropped, not queued.
        if (this._containerActive)
        {
            if (this.OnOptionChangeEvent != null)
            {
                this.OnOptionChangeEvent(optionChanged);
            }

            if (optionChanged.IsSelected)
            {
                if (this.OnOptionSelectedEvent != null)
                {
                    this.OnOptionSelectedEvent(optionChanged);
                }
            } 
        }
	}
    #region RAY CASTS


    private GameObject ProcessTouchWithRayCast3D(Vector3 position)
    {
        GameObject _hit_ = null;

        Ray ray = this.cameraUsed.ScreenPointToRay(position);
        Debug.Log("Ray Posicao X = " + position.x.ToString() + " Y = " + position.y.ToString());
        RaycastHit hit; // Objeto de retorno do raycast

        // Only 3D colliders within ray3D_Z_Distance along the camera ray count.
        if (Physics.Raycast(ray, out hit, this.ray3D_Z_Distance))
        {
            if (hit.collider != null)
            {
                _hit_ = hit.collider.gameObject;
            }
        }

        return _hit_;
    }

    private GameObject ProcessTouchWithRayCast2D(Vector3 touchPosition)
    {
        Vector3 wp = this.cameraUsed.ScreenToWorldPoint(touchPosition);
        GameObject _hit_ = null;

        Debug.Log("Posicao X = " + wp.x.ToString() + " Y = " + wp.y.ToString());

        // A zero direction tests only the point itself and returns a 2D collider that overlaps it.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(wp.x, wp.y), Vector2.zero);

        if (hit.collider != null)
        {
            _hit_ = hit.collider.gameObject;
        }

        return _hit_;
    }

    #endregion

}
