/*
 * Base behaviour that each frame gathers touches by finger id, keeps those inside a screen area,
 * casts a 3D ray from the camera through each and calls OnTouchMe when the ray hits this object's
 * own collider. Start picks the touch source, scales the area and chooses between all touches and
 * a single phase, falling back to the main camera; subclasses supply OnTouchMe and, when
 * overriding Start or Update, must call the base versions or no touches are read.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class OnTouchDoSomething : MonoBehaviour {
	
	private delegate void getTouchesFunctionDelegate();
	private getTouchesFunctionDelegate getTouchesFunction;
	
	/// <summary>
	/// Area in design units; Start scales it into considerArea through GUI_BASE, and touches are
	/// compared against it with a top-left origin.
	/// </summary>
	public Rect considerAreaApparent = new Rect(0,0,800,480);
	protected Rect considerArea;
	public Camera cameraUsed;
	
	public bool usePhaseFiltering = false;
	public TouchPhase phaseFiltering = TouchPhase.Began;
	
	private Vector2 touchPosition = new Vector2(0,0);
	private Vector2 touchPositionYInterted = new Vector2(0,0);
	
	private Dictionary<int, Touch> currentTouches = new Dictionary<int, Touch>();
	
	private ITouchPositionGetter touchGetter;
	
	protected virtual void Start () {
		
		touchGetter = TouchFunctions.getTouchPositionGetter();
		
		considerArea = GUI_BASE.CalculateProporcional_Static(considerAreaApparent);
		
		if(usePhaseFiltering) {
			getTouchesFunction = this.getTouchesPhaseFiltering;
		} else {
			getTouchesFunction = this.getAllTouches;
		}
		
		if(null == cameraUsed) {
			cameraUsed = Camera.main;
		}
		
	}
	
	public void getTouchesPhaseFiltering() {
		touchGetter.getAllTouchesByFingerID(ref currentTouches, phaseFiltering);
	}
	
	public void getAllTouches() {
		touchGetter.getAllTouchesByFingerID(ref currentTouches);
	}
	
	protected virtual void Update () {
		
		getTouchesFunction();
		
		foreach(Touch touch in currentTouches.Values) {
			
			touchPosition = touch.position;
			// Touch positions start at the bottom-left, so Y is flipped before the area test, e.g.
			// screen height 480 and y 100 gives 380; the ray still uses the unflipped position.
			touchPositionYInterted.Set(touchPosition.x, Screen.height - touchPosition.y);
			if(considerArea.Contains(touchPositionYInterted)) {
				
				Ray touchRay = cameraUsed.ScreenPointToRay(touchPosition);
				
				Debug.Log("Posicao X = "+touchPosition.x.ToString()+" Y = "+touchPosition.y.ToString());
				
				RaycastHit hitInfo;
				if(Physics.Raycast(touchRay, out hitInfo)) {
					
					if(null != hitInfo.collider && 
					   null != hitInfo.collider.gameObject) {
						
						if(null != this.gameObject && 
						   this.gameObject  == 
			  		 	   hitInfo.collider.gameObject) {
							this.OnTouchMe(hitInfo);
							// Returning after the first hit means OnTouchMe runs at most once per
							// frame, even with several fingers on this object.
							return;
						}
					}
				} 
				
			}
		}
				
	}

	protected abstract void OnTouchMe(RaycastHit hitInfo);
	
}
