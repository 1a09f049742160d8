using UnityEngine;


/// <summary>
/// Sets the renderer's sorting order once at Start, so later changes to Order have no effect.
/// </summary>
public class RenderInOrder : MonoBehaviour  
{

	public int Order;

	// Use this for initialization
	void Start ()
	{
		if (gameObject.GetComponent<Renderer>() != null)
		{
			gameObject.GetComponent<Renderer>().sortingOrder = Order;
		}
	}

	// Update is called once per frame
	void Update ()
	{



	}
}
