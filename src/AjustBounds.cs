/*
 * Scales this object's X and Y so that its renderer bounds match another object's renderer bounds,
 * and can also move it onto that object. It runs only when AjustNow is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AjustBounds : MonoBehaviour
{
	public GameObject equalThis=null;
	public bool copyPosition=true;

	void Start()
	{
		// The component has no per-frame work, so disabling it here leaves AjustNow callable.
		enabled=false;
	}

	public void AjustNow()
	{
		ApplyAjust();
	}

	public void AjustNow(GameObject equalThisObject)
	{
		equalThis=equalThisObject;
		ApplyAjust();
	}
	
	private void ApplyAjust()
	{
		if(null!=equalThis && null!=equalThis.GetComponent<Renderer>() && null!=gameObject.GetComponent<Renderer>()){
			Vector3 originalSize= equalThis.GetComponent<Renderer>().bounds.size;
			Vector3 actualSize = GetComponent<Renderer>().bounds.size;
			
			// This is the ratio of the target's world bounds to this object's own. For example, a
			// target 2 wide and an own width of 4 give 0.5, so localScale.x goes from 1 to 0.5. Z
			// scale is kept.
			float xScaleNeeded=originalSize.x / actualSize.x;
			float yScaleNeeded=originalSize.y / actualSize.y;
			
			if(xScaleNeeded!=1f || yScaleNeeded!=1f){
				Vector3 vectAnt= transform.localScale;
				Vector3 vectNew=new Vector3(vectAnt.x * xScaleNeeded, vectAnt.y * yScaleNeeded, vectAnt.z);
				transform.localScale=vectNew;
				if(copyPosition){
					gameObject.transform.position=equalThis.transform.position;
				}
			}
		}
	}
}
