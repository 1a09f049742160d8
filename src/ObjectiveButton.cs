/*
 * Menu button for one objective. SetObjectiveRelated binds it to an ObjectiveGeneric, fills
 * default sprites and subscribes to status changes. After that, RefreshImages picks the background
 * and front sprites and RefreshText updates the counter. StartAnimation_OnComplete arms a timer
 * that Update uses to run the fireworks emitter for a short window.
 */
using UnityEngine;

public class ObjectiveButton:MonoBehaviour
{
	public ParticleEmitter fireworks;
	public float fireworksWait=1.0f;
	public float fireworksTime=1.2f;
	/// <summary>
	/// Zero means no fireworks timer is running; a positive value is the realtime at which the
	/// timer was armed.
	/// </summary>
	private float fireWorksStart=0f;

	public SpriteRenderer spriteBack_Done;
	public SpriteRenderer spriteBack_DoneBefore;
	public SpriteRenderer spriteBack_Pending;
	public SpriteRenderer spriteFront_Done;
	public SpriteRenderer spriteFront_Pending;
	public TextMesh textP1;
	public TextMesh textP2;

	private ObjectiveGeneric _objective = null;

	public delegate void OnButtonUpdatedEventHandler();
	public event OnButtonUpdatedEventHandler OnButtonUpdated;
	
	/// <summary>
	/// Every sprite and text reference must be set or Start throws. The fireworks emitter is
	/// optional and is null-checked wherever it is used.
	/// </summary>
	void Start()
	{
		if(spriteBack_Pending==null){ 
			throw new UnityException("Faltando spriteBack_Pending");
		}
		if(spriteBack_DoneBefore==null){ 
			throw new UnityException("Faltando spriteBack_DoneBefore");
		}
		if(spriteBack_Done==null){ 
			throw new UnityException("Faltando spriteBack_Done");
		}
		if(spriteFront_Done==null){ 
			throw new UnityException("Faltando spriteFront_Done");
		}
		if(spriteFront_Pending==null){ 
			throw new UnityException("Faltando spriteFront_Pending");
		}
		if(textP1==null){ 
			throw new UnityException("Faltando o ObjectiveButtonProperties.textP1");
		}
		if(textP2==null){ 
			throw new UnityException("Faltando o ObjectiveButtonProperties.textP2");
		}
		
	}

	void OnDestroy()
	{
		if(null!=_objective){
			_objective.OnStatusChanged-=OnObjectiveStatusChanged;
		}
	}
	
	public void SetObjectiveRelated(ObjectiveGeneric objective)
	{
		_objective=objective;
        // Sprites already assigned in the scene take precedence over the objective's textures.
        if (spriteFront_Done.sprite == null)
		    spriteFront_Done.sprite=objective.textureDone;
        if (spriteFront_Pending.sprite == null)
		    spriteFront_Pending.sprite=objective.texturePending;

        ObjectiveStatus st = _objective.CurrentStatus;
        if (st.hasNumericInfo)
        {
            ShowNumericText(st);
        }
        _objective.OnStatusChanged+=OnObjectiveStatusChanged;
	}
	
	/// <summary>
	/// SetObjectiveRelated must have been called first, because SetImages reads the stored
	/// objective.
	/// </summary>
	public void RefreshImages()
	{
		SetImages(_objective);
	}
	
	void Update()
	{
		if(fireWorksStart > 0){
			// Real time is not scaled by Time.timeScale. With the defaults of 1.0 and 1.2,
			// emission is on from 1.0 s to 1.2 s after arming, and then the timer resets to zero.
			float delta=Time.realtimeSinceStartup - fireWorksStart;
			if(delta>fireworksWait && null!=fireworks){
				fireworks.emit=true;
			}
			if(delta>fireworksTime){
				fireWorksStart=0;
				if(null!=fireworks){
					fireworks.emit=false;
				}
			}
		}
	}
	
	private void SetImages(ObjectiveGeneric objectiveControl)
	{
		bool completed= (objectiveControl.objectiveInfo.completed);
		bool completedBefore=completed && !objectiveControl.completedThisTime;
		
		spriteBack_Done.enabled=false;
		spriteBack_DoneBefore.enabled=false;
		spriteBack_Pending.enabled=false;
		
		// Exactly one background is shown: done this time takes precedence over done before, which
		// takes precedence over pending.
		if(objectiveControl.completedThisTime) {
			spriteBack_Done.enabled=true;
		} else if(objectiveControl.objectiveInfo.completed) {
			spriteBack_DoneBefore.enabled=true;
		} else {
			spriteBack_Pending.enabled=true;
		}
		
		spriteFront_Done.enabled=completed;
		spriteFront_Pending.enabled=!completed;
	}
	
	public void StartAnimation_OnComplete()
	{
		fireWorksStart=Time.realtimeSinceStartup;
	}
	
	private void OnObjectiveStatusChanged()
	{
		RefreshText();
	}
	
	public void RefreshText()
	{
        ObjectiveStatus st = _objective.CurrentStatus;
        if (st.hasNumericInfo)
        {
            ShowNumericText(st);
            // Listeners are notified only for objectives that carry numeric info.
            if (OnButtonUpdated != null)
                OnButtonUpdated();
        }
	}

    private void ShowNumericText(ObjectiveStatus status)
    {
        // For example, 3 conquered out of a target of 5 shows "3/5" on both text meshes.
        SetText(string.Format("{0}/{1}", status.numericValueConquered, status.numericValueTarget));
    }

	private void SetText(string text)
	{
		textP1.text=text;
		textP2.text=text;
	}
}
