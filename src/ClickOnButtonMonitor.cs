/*
 * Turns a release of the left mouse button (touches are simulated as the mouse) into an OnTouchUp
 * call on the ButtonFacade under the pointer. It finds it with either a 2D point cast or a 3D ray
 * from the main camera. Clicks are ignored while waitThisWorker is moving and not yet almost done.
 */
using UnityEngine;


public class ClickOnButtonMonitor : MonoBehaviour {

	public float Buttons_Z_Axis;

	public float ray3D_Z_Origin=-5;
	public float ray3D_Z_Distance=205;

	public bool userRayCast2D;

	public IWorker waitThisWorker;

	// Use this for initialization
	void Start () {
		Input.multiTouchEnabled=true;
		Input.simulateMouseWithTouches=true;

	}
	
	// Update is called once per frame
	void Update () {
		
		if(waitThisWorker==null || !waitThisWorker.IsWorkingNow() || waitThisWorker.IsWorkingNow_AlmostDone())
		{
			
			if (Input.GetMouseButtonUp(0))
			{
				
				Vector3 touchPosition=Input.mousePosition;
				ButtonFacade buttonTouched=null;
				
				if( this.userRayCast2D )
					buttonTouched=this.ProcessTouchWithRayCast2D(touchPosition);
				else
					buttonTouched=this.ProcessTouchWithRayCast3D(touchPosition);
				
				if( buttonTouched != null )
					buttonTouched.OnTouchUp();
				
			}
				
		}
		
	}
	
	private ButtonFacade ProcessTouchWithRayCast3D(Vector3 position)
	{
		ButtonFacade buttonTouched=null;	
		
		Ray ray=Camera.main.ScreenPointToRay(position);
		
		
		RaycastHit rayHit;
		
		Debug.Log("Ray Posicao X = "+ position.x + " Y = "+ position.y);
		// Colliders farther along the ray than ray3D_Z_Distance are not hit.
		if( Physics.Raycast(ray, out rayHit,this.ray3D_Z_Distance))
		{
			
			
			if(rayHit.collider != null && rayHit.collider.gameObject != null)
				buttonTouched= rayHit.collider.gameObject.GetComponent<ButtonFacade>();
		}
		
		return buttonTouched;
			
	}
	
	private ButtonFacade ProcessTouchWithRayCast2D(Vector3 touchPosition)
	{
		
		Vector3 position=Camera.main.ScreenToWorldPoint(touchPosition);	
		ButtonFacade buttonTouched=null;	
		
		Debug.Log("Posicao X = "+ position.x + " Y = "+ position.y);
		// A zero direction makes the cast test only the world point under the pointer.
		RaycastHit2D rayHit= Physics2D.Raycast(new Vector2(position.x, position.y),Vector2.zero);
		
		if(rayHit.collider != null && rayHit.collider.gameObject != null)
		{
			// GetComponent returns null when the hit object has no ButtonFacade, and Update then
			// calls nothing.
			buttonTouched= rayHit.collider.gameObject.GetComponent<ButtonFacade>();
		}
		
		return buttonTouched;
			
	}
	
	
	
}
