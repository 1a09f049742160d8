/*
 * Turns a released click or touch on a level button into a scene load. Update ignores input while
 * waitThisWorker is busy, then hit-tests the release point with a 2D raycast for an orthographic
 * main camera and a 3D one otherwise. An enabled button with a non-empty level name shows the
 * coming-soon advise for two seconds if the level cannot be loaded. Otherwise it swaps the menu
 * components and passes the name to SceneManager.LoadSceneUsingLoader.
 */
using UnityEngine;
using System;

/// <summary>
/// Level click monitor
/// </summary>
public class LevelClickMonitor : MonoBehaviour {

	#region Inspector Members
	public float						Buttons_Z_Axis;
	public	IWorker						waitThisWorker;
	public	MonoBehaviour				EnableOnLoadLevel;
	public	GUI_GROUPSMENU				DisableOnLoadLevel;
	public	ShowAdvise					commingSoonAdvise;
	#endregion

	#region Properties
	public float ray3D_Z_Origin = -5;
	public float ray3D_Z_Distance = 205;
	#endregion

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	void Start(){

		// Both references are required; a missing one throws at start rather than failing later in
		// Update.
		if (null == this.waitThisWorker)
		{
			throw new UnityException("Falta [waitThisWorker] no [LevelClickMonitor]");
		}
		
		if (null == this.commingSoonAdvise)
		{
			throw new UnityException("Falta [commingSoonAdvise] no [LevelClickMonitor]");
		}
		
		// Mouse simulation lets GetMouseButtonUp(0) in Update also fire when a touch is released.
		Input.multiTouchEnabled         = true;
		Input.simulateMouseWithTouches  = true;
	}//_________________________________________________

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){

		// Clicks are handled when the worker is idle or almost done; only a worker that is busy
		// and not nearly done blocks them.
		if ((true == this.waitThisWorker.IsWorkingNow()) && (false == this.waitThisWorker.IsWorkingNow_AlmostDone()))
		{
			return;
		}


		if (Input.GetMouseButtonUp(0))
		{
			Vector3 touch = Input.mousePosition;
			LevelButton obj = null;
			
			if (Camera.main.isOrthoGraphic){
				obj = ProcessTouchWithRayCast2D(touch);
			}
			else
			{
				obj = ProcessTouchWithRayCast3D(touch);
			}
			
			
			if ((null != obj) && (true == obj.LevelEnabled))
			{
				string levelName = obj.GetLevelName();

				Debug.Log("LevelName=" + levelName);
				if (false == String.IsNullOrEmpty(levelName))
				{
					// For a level that cannot be loaded, the advise is shown and the menus stay as
					// they are.
					if (false == Application.CanStreamedLevelBeLoaded(levelName))
					{
						this.commingSoonAdvise.ShowDuring(2.0f);
					}
					else
					{
						// The menus are switched only for a level that can be loaded.
						if (null != this.DisableOnLoadLevel)
						{
							this.DisableOnLoadLevel.enabled = false;
						}
						
						if (null != this.EnableOnLoadLevel)
						{
							this.EnableOnLoadLevel.enabled = true;
						}
						
						SceneManager.LoadSceneUsingLoader(levelName);
					}
				}
			}//if ((null != obj) && (true == obj.LevelEnabled))
			
		}//if
		
	}//_________________________________________________



	LevelButton ProcessTouchWithRayCast3D(Vector3 position)
	{



		LevelButton obj = null;

		Ray rayOrigin = Camera.main.ScreenPointToRay(position);

		Debug.Log("Ray Posicao X = " + position.x.ToString() + " Y = " + position.y.ToString());

		RaycastHit  hitInfo;
		// The ray runs from the camera through the screen point and stops after ray3D_Z_Distance
		// units, so buttons farther away are missed.
		if (Physics.Raycast(rayOrigin, out hitInfo, this.ray3D_Z_Distance))
		{
			if (null!= hitInfo.collider)
			{
				if (null != hitInfo.collider.gameObject)
				{
					obj = hitInfo.collider.gameObject.GetComponent<LevelButton>();
				}
			}
		}

		return obj;
	}//_____________________________________________


	LevelButton	ProcessTouchWithRayCast2D(Vector3 touchPosition)
	{
		LevelButton 			returnObject = null;

		Vector3 mywpos = Camera.main.ScreenToWorldPoint(touchPosition);
		
		Debug.Log("Posicao X = " + mywpos.x.ToString() + " Y = " + mywpos.y.ToString());
		
		// A zero-direction 2D raycast only tests which collider lies at the world point under the
		// touch.
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(mywpos.x, mywpos.y), Vector2.zero);
		
		if (null != hit.collider)
		{
			if (null != hit.collider.gameObject)
			{
				Debug.Log("COLISAO");

				returnObject = hit.collider.gameObject.GetComponent<LevelButton>();
			}
		}


		return returnObject;
	}//_________________________________________________


}//EOF
