/*
 * Each frame, while its camera is enabled, fetches touches in the chosen phases from the touch
 * getter, optionally drops those outside a scaled screen area, raycasts each remaining one from
 * the camera, and hands it to the TouchableObject registered for the hit object when that object
 * is enabled and in the same group. Start copies the phase list into a set, where an empty set
 * lets every phase through, and OnEnable falls back to the main camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVRERA.Touching;
using EVRERA.Physics3D; 

public class TOUCH_MONITOR : MonoBehaviour {
	
	public string Comentario = string.Empty;

	public List<TouchPhase> phaseFilter = new List<TouchPhase>();
	private HashSet<TouchPhase> phaseFilteringHash = new HashSet<TouchPhase>();
	
	public Rect screenApparent = new Rect(0,0,800,480);
	public Camera cameraUsed;

	public TouchableGroup group;
	
	public bool useRestrictedArea;
	public Rect restrictedArea;
	private Rect restrictedAreaCalc;
	
	private List<TouchInfo> currentTouches = new List<TouchInfo>();
	
	protected ITouchPositionGetter touchPositionGetter;
	
	
	private Vector2 posInvertY = new Vector2(0,0);

	void OnEnable() {
		CheckDependencies();
	}
	
	private void CheckDependencies () {

		if(null == cameraUsed) {
			cameraUsed = Camera.main;
		}
		
	}
	
	void Start () {
		foreach(TouchPhase t in phaseFilter) {
			if(false == phaseFilteringHash.Contains(t)) {
				phaseFilteringHash.Add(t);
			}
		}
		touchPositionGetter = TouchFunctions.getTouchPositionGetter();
		
		CalcProportionalAreas();
		
	}
	
	private void CalcProportionalAreas() {
		// Without a restricted area nothing is scaled, and restrictedAreaCalc is never read
		// because VerifyTouchInScene checks the same flag.
		if(false == useRestrictedArea)
			return;
		
		// Calcula o fator da tela em relacoa ao estalonamento
		GUI_BASE.CalculateScreenFactor(screenApparent);
		
		
		// ajusta a area de toque para este dispositivo
		restrictedAreaCalc = GUI_BASE.CalculateProporcional_Static(restrictedArea);
		
		
	}
	
	
	void Update () {
		
		if(false == cameraUsed.enabled)
			return;
		
		touchPositionGetter.getAllTouches(ref currentTouches, this.phaseFilteringHash);
		
		foreach(TouchInfo v in currentTouches) {
			VerifyTouchInScene(v);
		}
		
	}
	
	
	private void VerifyTouchInScene(TouchInfo touchInfo) {
		
		if(useRestrictedArea) {
			// Flip Y to a top-left origin to match the scaled rect, e.g. height 480 and y 100
			// gives 380.
			posInvertY.Set(touchInfo.position.x, Screen.height - touchInfo.position.y);
			if(false == restrictedAreaCalc.Contains(posInvertY))
				return;
		}
		
		
		Vector2 posiVector = touchInfo.position; 
				
		GameData.Tracer.Write(String.Format("Processando RayCast com Touch[{0}][{1}] Camera[{2}]", posiVector.x, posiVector.y , cameraUsed.gameObject.name));
		
		RaycastHit raycasHit;
		if(Raycast.Do(cameraUsed, ref posiVector, out raycasHit)) {
			
			GameObject objectHit = raycasHit.collider.gameObject;
			
			GameData.Tracer.Write(String.Format("          RayCast encontrou o [{0}]", objectHit.name));
			
			TouchableObject touchable = TouchableObject.Get(objectHit);
			
			// Groups must match exactly, so a monitor set to NoFiltering only reaches objects that
			// are also set to NoFiltering.
			if(null != touchable && 
			   touchable.enabled &&
			   touchable.group == this.group) {
				
				
				GameData.Tracer.Write(String.Format("          RayCast encontrou um Touchable"));
				// The hit is stored on the TouchInfo itself; the Android getter clears it when
				// recycling that object on a later call.
				touchInfo.raycastHit = raycasHit;
				touchable.Touching(touchInfo);
				
			}
			
		}
	}
	
}
