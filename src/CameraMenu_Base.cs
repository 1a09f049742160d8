/*
 * Base for menu cameras that glide between followObjects by giving a Rigidbody2D a velocity toward
 * the selected object plus offset. The index changes through setTargetIndex, SetNext/SetPrevious
 * or a horizontal swipe, and subclasses react in OnIndexChange. While a move is under way,
 * IsWorkingNow returns true so other components can wait. OnMenusEnable events turn swipe input
 * off and on.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CameraMenu_Base : IWorker {
	public float stopAproach;
    public float goNextAfterMove=0;
	public int selectedMenuIndex;
	
	public float distanceAlmostDone=0.5f;
	protected Vector2 touchBegan;
	protected bool flagTouchBegan=false;
	
	public Vector2 offset=new Vector2(0,0);
    public List<GameObject> followObjects=new List<GameObject>();
    public Vector2 maxVelocity=new Vector2(20,20);
		
    protected Vector2 distance=new Vector2(0,0);
    private Vector2 velocity=new Vector2(0,0);		
	
	[HideInInspector]	
	public bool menuEnable=true;
	
	protected bool _isChangingTarget=false;
	
	protected abstract void OnIndexChange();
	
	protected override void Awake ()
	{
		base.Awake ();
		// body2D is written by SetOnTargetPosition and by every chase step in Update.
		base.ValidateExistsBody2D();
		
		this.InitialValidations();
        this.SignEvents();
	}
	
	protected virtual void OnDestroy() 
	{
		this.UnsignEvents();
	}
	
	protected virtual void InitialValidations()
	{
		if(followObjects.Count==0)
            throw new UnityException("O ChaptersMenuCamera precisa de pelo menos 1 objeto para seguir");
		
		float screenWidth=(float) Screen.width;
		// The swipe threshold scales with screen width relative to 800 px; 100 on a screen 1600
		// wide becomes 200.
		float factor=(screenWidth/800);
		this.goNextAfterMove=goNextAfterMove*factor;
	}
	
	protected virtual void Update()
	{
		if(menuEnable)
			this.CheckMovingTouch();
		
        UpdateChasingVelocity();
	}
		
	public void setTargetIndex(int newIndex)
	{		
		// Indices out of range are clamped: with 4 objects, 7 becomes 3 and -2 becomes 0.
		// OnIndexChange runs only when the index really changes.
		if(newIndex>followObjects.Count-1)
        {
            newIndex=followObjects.Count-1;
        }
        else if(newIndex<0)
        {
            newIndex=0;
        }
		
		if(newIndex!=this.selectedMenuIndex)
        {
            this._isChangingTarget=true;
            this.selectedMenuIndex=newIndex;
            OnIndexChange();
			
        }
	}
	
	public int GetCurrentTargetIndex()
	{
        return this.selectedMenuIndex;
	}
	
    public void SetNext()
    {
        if(this.selectedMenuIndex<followObjects.Count-1)
        {
            int index=this.selectedMenuIndex+1;
            this.setTargetIndex(index);
        }
    }
	
    public void SetPrevious()
    {
        if(this.selectedMenuIndex>0)
        {
            int index=this.selectedMenuIndex-1;
            this.setTargetIndex(index);
        }		
    }
	
	public void SetOnTargetPosition(Vector2 applyOffset)
	{
		if(this.selectedMenuIndex<0)
            this.selectedMenuIndex=0;

        Vector3 posTarget=followObjects[this.selectedMenuIndex].transform.position;
        // Jumps at once instead of chasing, keeps the camera's own z, stops the body and clears
        // the changing flag.
        Vector3 newPosition3=new Vector3(posTarget.x+offset.x+applyOffset.x, posTarget.y+offset.y+applyOffset.y, posTarget.z);
        Vector3 posActual=this.gameObject.transform.position;
        this.gameObject.transform.position=new Vector3(newPosition3.x, newPosition3.y, posActual.z);
        
        this.body2D.velocity=new Vector2(0,0);
        this._isChangingTarget=false;
        
	}
    
    protected void UpdateChasingVelocity()
    {
        if(this.selectedMenuIndex<0)
            this.selectedMenuIndex=0;

        Vector3 posActual=this.gameObject.transform.position;
        Vector3 posTarget=followObjects[this.selectedMenuIndex].transform.position;
        Vector3 chaseObject=new Vector3(posTarget.x+offset.x, posTarget.y+offset.y, posTarget.z);
        distance=new Vector2(chaseObject.x-posActual.x, chaseObject.y-posActual.y);

        // The velocity is four times the distance on each axis, capped by maxVelocity. For
        // example, a distance of (10,1) gives (40,4), which is capped to (20,4).
        if(distance.magnitude>stopAproach)
        {
            velocity.Set(distance.x*4,distance.y*4);

            if(Mathf.Abs(velocity.x)>maxVelocity.x)
                velocity.x=(velocity.x<0)?-maxVelocity.x:maxVelocity.x;

            if(Mathf.Abs(velocity.y)>maxVelocity.y)
                velocity.y=(velocity.y<0)?-maxVelocity.y:maxVelocity.y;

			this.body2D.velocity=velocity;
        }
        else 
        {
            // Within stopAproach the camera snaps exactly onto the target and stops. This happens
            // only while it still has velocity, and it then clears the changing flag.
            if(this.body2D.velocity.x!=0 || this.body2D.velocity.y!=0)
            {
                velocity.Set(0,0);
				this.body2D.velocity=velocity;
                this.gameObject.transform.position=new Vector3(chaseObject.x, chaseObject.y, posActual.z);
                
                this._isChangingTarget=false;
            }
            
        }
            
    }
	
	
	protected void CheckMovingTouch()
	{
		if(Input.touchCount>0)
		{
			
			Touch touchRegistro=Input.GetTouch (0);
			
			if(touchRegistro.phase==TouchPhase.Began)
			{
				
				this.touchBegan=new Vector2(touchRegistro.position.x,touchRegistro.position.y);
				this.flagTouchBegan=true;
				
			}
			else if(touchRegistro.phase==TouchPhase.Moved && this.flagTouchBegan)
			{
				
				Vector2 touchMoved=new Vector2(touchRegistro.position.x,touchRegistro.position.y);
				
				// Only the first touch's horizontal travel counts: a swipe to the left (negative)
				// goes to the next index and a swipe to the right to the previous one. Clearing
				// flagTouchBegan limits each touch to one step.
				float distanceX=(float) (touchMoved.x-touchBegan.x);
				
				if(Mathf.Abs(distanceX)>goNextAfterMove)
				{
					if(distanceX<0)
					{
						if(selectedMenuIndex<followObjects.Count-1)
                            setTargetIndex(selectedMenuIndex+1);
						
					}
					else if(selectedMenuIndex>0)
                        setTargetIndex(selectedMenuIndex-1);					
				
					
					this.flagTouchBegan=false;
					
				}
				
			}

		}
	}
    
    public override bool IsWorkingNow()
    {
        return _isChangingTarget;
    }
    
    public override bool IsWorkingNow_AlmostDone()
    {
        // Almost done means still moving but closer than distanceAlmostDone, which defaults to
        // 0.5.
        return _isChangingTarget && distance.magnitude<distanceAlmostDone;
    }
    
	
	public int GetTargetsCount()
	{
		return followObjects.Count;	
	}
	
	#region eventos
	
	private void SignEvents()
	{
		// Added in Awake and removed in OnDestroy, so subclasses that override OnDestroy must call
		// the base method.
		PresentationEvents.OnMenusEnable +=new PresentationEvents.OnMenusEnableEventHandler(OnMenusEnable);
	}
	
	private void UnsignEvents()
	{
		PresentationEvents.OnMenusEnable -=new PresentationEvents.OnMenusEnableEventHandler(OnMenusEnable);
	}
	
	void OnMenusEnable(bool enable)
	{
		this.menuEnable=enable;
	}
	

	#endregion		
	
}
