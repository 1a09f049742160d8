/*
 * Assembles a vehicle from prefabs through a fixed sequence of creation phases and returns the
 * Vehicle found on the root object. Phase 0 instantiates the root. Subclasses then create, place
 * and joint the parts, filter collisions, set up the motor and register which behaviours or
 * objects each breakable object should toggle. Phase 4 copies those registrations onto the
 * BreakableBase components and enables them. Later phases apply visuals and main logic, and the
 * final phase releases every body from kinematic mode. Created parts are parented under the root
 * and recorded in allVehiclePartsCreated, which phases 4 and 6 walk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class VehicleConstructor : MonoBehaviour {


	public bool custom = false;
	public Pilot pilot;

	/// <summary>
	/// Prefab name of the root object, loaded under prefabPath. When it is empty, phase 0 creates
	/// nothing and root_objectCreated and vehicleCreated stay null, though later steps such as part
	/// parenting and SetAllBodiesNonKinematic read them.
	/// </summary>
	public string root_GameObject;
	protected GameObject root_objectCreated  = null;


	/// <summary>
	/// Name given to the root object once it is created.
	/// </summary>
	public string VehicleName = "_Vehicle";

	public bool IsCustom {
		get { return this.custom; }
	}

	public abstract VehicleModelID getModelID ();

	public abstract void SetVehicleParts (Dictionary<PartType, AvailablePartInfo> customParts);

	protected Vehicle vehicleCreated  = null;

	/// <summary>
	/// Z rotation of this constructor captured in phase 0. CreateObject applies it to every object
	/// it creates, so the parts spawn with the same tilt as the constructor.
	/// </summary>
	float root_angleZ;

	public CustomAppearence customAppearence = new CustomAppearence ();

	/// <summary>
	/// Every part made by CreateVehiclePart, in creation order.
	/// </summary>
	private List<VehiclePart> allVehiclePartsCreated = new List<VehiclePart> ();
	/// <summary>
	/// Registration maps keyed by the breakable object. Each list holds the behaviours or objects
	/// to enable or disable when that object breaks. The RegisterOnBreak methods fill them, and
	/// EnableAllBreakableBehaviors reads them.
	/// </summary>
	private Dictionary<GameObject, List<Behaviour>> onBreakEnableBehaviors  = new Dictionary<GameObject, List<Behaviour>> ();
	private Dictionary<GameObject, List<Behaviour>> onBreakDisableBehaviors = new Dictionary<GameObject, List<Behaviour>> ();
	private Dictionary<GameObject, List<GameObject>> onBreakEnableObjects  = new Dictionary<GameObject, List<GameObject>> ();
	private Dictionary<GameObject, List<GameObject>> onBreakDisableObjects = new Dictionary<GameObject, List<GameObject>> ();


	/// <summary>
	/// Resources folder prefix for prefab loading; subclasses override it, so a name resolves as
	/// prefabPath + name, e.g. "Entities/Vehicles/Parts/Jeep/" followed by the prefab name.
	/// </summary>
	virtual protected string prefabPath {
		get {
			return "Entities/Vehicles/Parts/";
		}
	}

	virtual protected void Start() {}
	virtual protected void Update() {}

	/// <summary>
	/// The order is required. Parts need the root from phase 0, and the filters need the parts.
	/// Phase 4 reads the registrations made in phase 2. Bodies leave kinematic mode only at the
	/// end, after every part is positioned and jointed. The result is null when no root was
	/// created.
	/// </summary>
	public Vehicle CreateVehicle() {
		this.CreationPhase0_InstanciateBaseObjects ();
		this.CreationPhase1_InstanciateParts ();
		this.CreationPhase2_FilteringCollisionsBetweenParts ();
		this.CreationPhase3_SetupMotor ();
		this.CreationPhase4_EnableBreakableLogic ();
		this.CreationPhase5_EnableVisualEffects ();
		this.CreationPhase6_ApplyCustomAppearence ();
		this.CreationPhase_Pre_Final_EnableMainLogic ();
		this.CreationPhase_Final ();

		return vehicleCreated;
	}

	#region Creation methods
	private void CreationPhase0_InstanciateBaseObjects() {
		// The angle is captured before CreateObject, so the root itself already gets this
		// rotation.
		if (! string.IsNullOrEmpty (root_GameObject)) {
			Vector3 posToCreate = this.gameObject.transform.position;
			root_angleZ = gameObject.transform.eulerAngles.z;
			root_objectCreated = CreateObject (root_GameObject, posToCreate);
			root_objectCreated.name = VehicleName;
			// vehicleCreated is null if the root prefab carries no Vehicle component.
			vehicleCreated = root_objectCreated.GetComponent<Vehicle>();
		}
	}

	abstract protected void CreationPhase1_InstanciateParts();
	abstract protected void CreationPhase2_FilteringCollisionsBetweenParts();
	abstract protected void CreationPhase3_SetupMotor();

	virtual protected void CreationPhase4_EnableBreakableLogic() {
		this.EnableAllBreakableBehaviors ();
	}

	abstract protected void CreationPhase5_EnableVisualEffects();

	/// <summary>
	/// The set holds each part, and each object it lists for moving to its parent or to the root,
	/// only once. This matters because several parts may list the same object.
	/// </summary>
	virtual protected void CreationPhase6_ApplyCustomAppearence() {
		if (customAppearence.enable) {
			HashSet<GameObject> createdObjects = new HashSet<GameObject> ();
			foreach (VehiclePart part in allVehiclePartsCreated) {
				if (!createdObjects.Contains (part.gameObject)) {
					createdObjects.Add (part.gameObject);
				}
				foreach (GameObject partOnParent in part.moveToParent) {
					if (!createdObjects.Contains (partOnParent)) {
						createdObjects.Add (partOnParent);
					}
				}
				foreach (GameObject partOnParent in part.moveToRootParent) {
					if (!createdObjects.Contains (partOnParent)) {
						createdObjects.Add (partOnParent);
					}
				}
			}
			// Each object's own renderer is styled first, then every SpriteRenderer on it or below
			// it.
			foreach (GameObject objCreated in createdObjects) {
				ApplyCustomAppearenceInRenderer (objCreated);
				SpriteRenderer[] childSpRenderers = objCreated.GetComponentsInChildren<SpriteRenderer> ();
				if (childSpRenderers != null) {
					foreach (SpriteRenderer spRenderer in childSpRenderers) {
						ApplyCustomAppearenceInRenderer (spRenderer.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Objects named in ignoredNames or tagged SELFILLUMIN are left alone. Only SpriteRenderers
	/// change, and the material is replaced only when one is assigned.
	/// </summary>
	void ApplyCustomAppearenceInRenderer(GameObject go) {
		if (customAppearence.ignoredNames.Contains (go.name) || go.CompareTag (GameTag.SELFILLUMIN)) {
			return;
		}
		if(go.GetComponent<Renderer>() != null) {
			SpriteRenderer sprRenderer = go.GetComponent<Renderer> () as SpriteRenderer;
			if(sprRenderer != null) {
				if (customAppearence.changeMaterial && customAppearence.material != null) {
					sprRenderer.material = customAppearence.material;
				}
				if (customAppearence.changeColor) {
					sprRenderer.color = customAppearence.color;
				}
			}
		}
	}

	abstract protected void CreationPhase_Pre_Final_EnableMainLogic();

	/// <summary>
	/// Covers every Rigidbody2D under the root, including objects moved there by
	/// MoveSomePartsToParentObject.
	/// </summary>
	private void CreationPhase_Final() {
		this.SetAllBodiesNonKinematic();
	}
	#endregion












	#region internal creation_methods
	/// <summary>
	/// Creates the list for breakableObject on first use, then appends. Registering the same
	/// behaviour twice keeps both entries.
	/// </summary>
	protected void RegisterOnBreak_Disable(GameObject breakableObject, Behaviour componentToDisable) {
		List<Behaviour> breakDisableBehaviors = null;

		if (! this.onBreakDisableBehaviors.TryGetValue (breakableObject, out breakDisableBehaviors)) {
			breakDisableBehaviors = new List<Behaviour> ();
			this.onBreakDisableBehaviors.Add (breakableObject, breakDisableBehaviors);
		}
		breakDisableBehaviors.Add (componentToDisable);
	}

	/// <summary>
	/// Same pattern as RegisterOnBreak_Disable, but for the enable list.
	/// </summary>
	protected void RegisterOnBreak_Enable(GameObject breakableObject, Behaviour componentToEnable) {
		List<Behaviour> breakEnableBehaviors = null;

		if (! this.onBreakEnableBehaviors.TryGetValue (breakableObject, out breakEnableBehaviors)) {
			breakEnableBehaviors = new List<Behaviour> ();
			this.onBreakEnableBehaviors.Add (breakableObject, breakEnableBehaviors);
		}
		breakEnableBehaviors.Add (componentToEnable);
	}

	/// <summary>
	/// GameObject overloads: whole objects, not components, are listed for toggling when
	/// breakableObject breaks.
	/// </summary>
	protected void RegisterOnBreak_Disable(GameObject breakableObject, GameObject componentToDisable) {
		List<GameObject> breakDisableObjects = null;

		if (! this.onBreakDisableObjects.TryGetValue (breakableObject, out breakDisableObjects)) {
			breakDisableObjects = new List<GameObject> ();
			this.onBreakDisableObjects.Add (breakableObject, breakDisableObjects);
		}
		breakDisableObjects.Add (componentToDisable);
	}

	protected void RegisterOnBreak_Enable(GameObject breakableObject, GameObject componentToEnable) {
		List<GameObject> breakEnableObjects = null;

		if (! this.onBreakEnableObjects.TryGetValue (breakableObject, out breakEnableObjects)) {
			breakEnableObjects = new List<GameObject> ();
			this.onBreakEnableObjects.Add (breakableObject, breakEnableObjects);
		}
		breakEnableObjects.Add (componentToEnable);
	}


	/// <summary>
	/// Registrations are copied onto the breakables first, then the BreakableBase components are
	/// enabled. Only breakables on the root objects of recorded parts are enabled here.
	/// </summary>
	protected void EnableAllBreakableBehaviors() {
		this.CheckOnBreak_Disable_Behaviors ();
		this.CheckOnBreak_Enable_Behaviors ();

		this.CheckOnBreak_Disable_Objects ();
		this.CheckOnBreak_Enable_Objects ();

		foreach(VehiclePart part in allVehiclePartsCreated) {
			BreakableBase[] allBreakablesBehaviors = part.GetComponents<BreakableBase> ();
			if (allBreakablesBehaviors != null && allBreakablesBehaviors.Length > 0) {
				foreach (BreakableBase breakBehavior in allBreakablesBehaviors) {
					breakBehavior.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Each registered behaviour is added to every BreakableBase on the key object, so an object
	/// with two breakables lists it twice. A key object with no breakable has its registrations
	/// applied nowhere. The three methods below follow the same pattern.
	/// </summary>
	private void CheckOnBreak_Disable_Behaviors() {
		foreach (KeyValuePair<GameObject, List<Behaviour>> val in this.onBreakDisableBehaviors) {
			GameObject breakableObject = val.Key;
			List<Behaviour> behaviors = val.Value;

			BreakableBase[] allBreakablesBehaviors = breakableObject.GetComponents<BreakableBase> ();
			if (allBreakablesBehaviors != null && allBreakablesBehaviors.Length > 0) {
				foreach (BreakableBase breakBehavior in allBreakablesBehaviors) {
					foreach(Behaviour behavior in behaviors) {
						breakBehavior.disableOnBreak.Add (behavior);
					}
				}
			}
		}
	}

	private void CheckOnBreak_Enable_Behaviors() {
		foreach (KeyValuePair<GameObject, List<Behaviour>> val in this.onBreakEnableBehaviors) {
			GameObject breakableObject = val.Key;
			List<Behaviour> behaviors = val.Value;

			BreakableBase[] allBreakablesBehaviors = breakableObject.GetComponents<BreakableBase> ();
			if (allBreakablesBehaviors != null && allBreakablesBehaviors.Length > 0) {
				foreach (BreakableBase breakBehavior in allBreakablesBehaviors) {
					foreach(Behaviour behavior in behaviors) {
						breakBehavior.enableOnBreak.Add (behavior);
					}
				}
			}
		}
	}

	private void CheckOnBreak_Disable_Objects() {
		foreach (KeyValuePair<GameObject, List<GameObject>> val in this.onBreakDisableObjects) {
			GameObject breakableObject = val.Key;
			List<GameObject> objectsToDisable = val.Value;

			BreakableBase[] allBreakablesBehaviors = breakableObject.GetComponents<BreakableBase> ();
			if (allBreakablesBehaviors != null && allBreakablesBehaviors.Length > 0) {
				foreach (BreakableBase breakBehavior in allBreakablesBehaviors) {
					foreach(GameObject objectToDisable in objectsToDisable) {
						breakBehavior.disableOnBreak_Objects.Add (objectToDisable);
					}
				}
			}
		}
	}

	private void CheckOnBreak_Enable_Objects() {
		foreach (KeyValuePair<GameObject, List<GameObject>> val in this.onBreakEnableObjects) {
			GameObject breakableObject = val.Key;
			List<GameObject> objectsToEnable = val.Value;

			BreakableBase[] allBreakablesBehaviors = breakableObject.GetComponents<BreakableBase> ();
			if (allBreakablesBehaviors != null && allBreakablesBehaviors.Length > 0) {
				foreach (BreakableBase breakBehavior in allBreakablesBehaviors) {
					foreach(GameObject objectToEnable in objectsToEnable) {
						breakBehavior.enableOnBreak_Objects.Add (objectToEnable);
					}
				}
			}
		}
	}



	/// <summary>
	/// Requires the root from phase 0, since it searches under root_objectCreated.
	/// </summary>
	private void SetAllBodiesNonKinematic() {
		Rigidbody2D[] rigidBodies = root_objectCreated.GetComponentsInChildren<Rigidbody2D> ();
		foreach (Rigidbody2D body in rigidBodies) {
			body.isKinematic = false;
		}
	}


	/// <summary>
	/// Loads prefabPath + prefabName from Resources and instantiates it. A load or instantiate
	/// failure is logged and null is returned instead of an exception.
	/// </summary>
	private GameObject _InstanciateObject(string prefabName) {
		if (string.IsNullOrEmpty (prefabName)) {
			// nao cria nada quando a peca nao tem a versao (nao possui equipamento instalado)
			return null;
		}

		GameObject obj = null;
		String pathPrefab = prefabPath + prefabName;
		try {
			Debug.Log ("Carregando Prefab: " + pathPrefab);
			obj = (GameObject) Instantiate (Resources.Load (pathPrefab, typeof(GameObject)));
		} catch (UnityException ex) {
			Debug.LogError ("NAO ENCONTROU O PREFAB: " + pathPrefab);
			Debug.LogError (ex.Message);
		} catch (Exception e) {
			Debug.LogError ("NAO ENCONTROU O PREFAB: " + pathPrefab);
			Debug.LogError (e.Message);
		}
		return obj;
	}

	private GameObject CreateObject(string prefabName, Vector3 worldPositionDesired) {
		if (string.IsNullOrEmpty (prefabName)) {
			// nao cria nada quando a peca nao tem a versao (nao possui equipamento instalado)
			return null;
		}

		GameObject obj = null;
		// The new object is placed at the requested position with the captured z angle, then
		// renamed to the bare prefab name, which drops Unity's clone suffix.
		try {
			obj = _InstanciateObject(prefabName);
			if (null != obj) {
				obj.transform.position = worldPositionDesired;
				obj.transform.eulerAngles = new Vector3 (0, 0, root_angleZ);
				obj.name = prefabName;
			}
		} catch (UnityException ex) {
			Debug.LogError ("NAO ENCONTROU O PREFAB: " + prefabName);
			Debug.LogError (ex.Message);
		} catch (Exception e) {
			Debug.LogError ("NAO CARREGOU O PREFAB: " + prefabName);
			Debug.LogError (e.Message);
		}
		return obj;
	}

	protected GameObject CreateVehiclePart(PartType partType, string partVersion, Vector3 worldPositionDesired) {
		// A version of "0" means no part is installed; null is returned before any prefab lookup.
		if (partVersion.Equals ("0")) {
			return null;
		}

		string prefabName = GameRules.Parts.getPrefabNameFor (this.getModelID (), partType, partVersion);

		GameObject createdPart = CreateObject (prefabName, worldPositionDesired);
		if (null != createdPart) {
			VehiclePart vehiclePart = createdPart.GetComponent<VehiclePart> ();
			// Every part prefab needs a VehiclePart. Without one the instance is destroyed and an
			// exception reaches the caller, unlike load failures, which only return null.
			if (null == vehiclePart) {
				Destroy (createdPart);
				throw new UnityException ("A peça " + prefabName + " nao pode ser criada pois falta o script derivado de [VehiclePart] em seu prefab");
			}
			vehiclePart.vehicle = this.vehicleCreated;

			// Wheels are also stored on the Vehicle, so it can reach its back and front wheel
			// directly.
			if(partType == PartType.WheelB) {
				this.vehicleCreated.wheelBack = vehiclePart.gameObject.GetComponent<Wheel> ();
			}
			else if (partType == PartType.WheelF) {
				this.vehicleCreated.wheelFront = vehiclePart.gameObject.GetComponent<Wheel> ();
			}

			// Mantendo fixo na maquina do jogador, o controle vai afetar o physics
			Rigidbody2D body = createdPart.GetComponent<Rigidbody2D> ();
			if (body != null) {
				body.isKinematic = true;
			}

			// Parenting to the root must come before MoveSomePartsToParentObject, because
			// moveToParent items go to this part's parent, which is then the root.
			createdPart.transform.parent = root_objectCreated.transform;

			VehiclePart createdPartLoaded = createdPart.GetComponent<VehiclePart>();

			this.MoveSomePartsToParentObject (createdPartLoaded);

			allVehiclePartsCreated.Add (vehiclePart);


			// Runs only when a level key exists and the version is not "1". If the part is listed
			// as new for the level's module, the vehicle flags it, the part is removed from that
			// list and the list is saved. GameData stays locked across the check, the removal and
			// the save, and the finally releases the lock even if one of them throws.
			if(GameFlags.levelKey != null) {
				GameModule module = GameFlags.levelKey.module;

				if(partVersion != "1") {

					GameData.Lock();

					try {
						if(GameData.partsAvaiableFor(module).newPartsAvaiable.HasPart(prefabName)) {
							vehicleCreated.SetNewPart(createdPartLoaded);
							GameData.partsAvaiableFor(module).newPartsAvaiable.RemovePart(prefabName);
							GameData.SavePartsAvaiable(module);
						}
					}
					finally {
						GameData.Unlock();
					}

				}
			}

		}
		return createdPart;
	}

	/**
	 	1 - Esta peça possui itens a serem movidos para o objeto RAIZ do veiculo
	 	2 - Esta peça possui itens a serem movidos para o objeto PAI da peça
	 */
	protected void MoveSomePartsToParentObject(VehiclePart part) {
		// Listed objects are reparented to the root or to the part's parent. A VehiclePart among
		// them gets this vehicle only when it has none yet.
		foreach(GameObject partToMove in part.moveToRootParent) {
			partToMove.transform.parent = root_objectCreated.transform;

			VehiclePart partLoaded = partToMove.GetComponent<VehiclePart>();
			if (partLoaded != null && partLoaded.vehicle == null) {
				partLoaded.vehicle = this.vehicleCreated;
			}
		}
		foreach(GameObject partToMove in part.moveToParent) {
			partToMove.transform.parent = part.gameObject.transform.parent;

			VehiclePart partLoaded = partToMove.GetComponent<VehiclePart>();
			if (partLoaded != null && partLoaded.vehicle == null) {
				partLoaded.vehicle = this.vehicleCreated;
			}
		}
	}

	/// <summary>
	/// With collision disabled, a distance of 999999 and maxDistanceOnly set, the joint does not
	/// pull the bodies together; its effect is that the two bodies no longer collide. It returns
	/// null when either object lacks a Rigidbody2D.
	/// </summary>
	protected Joint2D CreateJointToAvoidCollisionsBetween(GameObject object_A, GameObject object_B) {
		DistanceJoint2D jointToMakeABaseInB = null;
		Rigidbody2D body_A = object_A.GetComponent<Rigidbody2D>();
		Rigidbody2D body_B = object_B.GetComponent<Rigidbody2D>();
		if (body_A != null && body_B != null) {
			jointToMakeABaseInB = AlnoRo.Physics2D.JointCreator.CreateDistanceJoint(object_A);
			jointToMakeABaseInB.connectedBody = body_B;
			jointToMakeABaseInB.anchor = new Vector2(0, 0);
			jointToMakeABaseInB.connectedAnchor = new Vector2(0, 0);
			jointToMakeABaseInB.enableCollision = false;
			jointToMakeABaseInB.distance = 999999;
			jointToMakeABaseInB.maxDistanceOnly = true;
			jointToMakeABaseInB.enabled = true;
		}

		return jointToMakeABaseInB;
	}

	/// <summary>
	/// Places the part so its plugPoint lands on the given point in relativeTo's local space.
	/// Example: chassis plug (1, 0.5) and part plugPoint (0.2, 0.1) give local offset (0.8, 0.4),
	/// which the chassis transform converts to a world position.
	/// </summary>
	protected void _MovePartToDesiredPosition(VehiclePart part, GameObject relativeTo, Vector2 plugPositionRelativeTo) {
		// Posiciona corretamente na posicao desejada
		Vector3 localPositionToChassi = new Vector3 (plugPositionRelativeTo.x - part.plugPoint.x, plugPositionRelativeTo.y - part.plugPoint.y, 0);
		Vector3 worldPositionToChassi = relativeTo.transform.TransformPoint (localPositionToChassi);
		part.gameObject.transform.position = worldPositionToChassi;
	}

	/// <summary>
	/// Creates the part at the chassis, moves it onto positionInChassi and hinges its plugPoint to
	/// that chassis point. The prefab must already carry a HingeJoint2D, and null is returned when
	/// no part was created.
	/// </summary>
	protected GameObject CreatePart_FixedWith_HingeJoint(PartType partType, string partVersion, Chassi chassi, Vector2 positionInChassi) {
		GameObject createPart = CreateVehiclePart(partType, partVersion, chassi.gameObject.transform.position);
		if(null != createPart) {
			VehiclePart part = createPart.GetComponent<VehiclePart> ();
			_MovePartToDesiredPosition (part, chassi.gameObject, positionInChassi);

			HingeJoint2D jointBetweenSupportAndChassi = createPart.GetComponent<HingeJoint2D>();
			jointBetweenSupportAndChassi.connectedBody = chassi.gameObject.GetComponent<Rigidbody2D>();
			jointBetweenSupportAndChassi.anchor = part.plugPoint;
			jointBetweenSupportAndChassi.connectedAnchor = positionInChassi;
			jointBetweenSupportAndChassi.enabled = true;
		}
		return createPart;
	}

	/// <summary>
	/// Works like CreatePart_FixedWith_HingeJoint, but the chassis point comes from the escape's
	/// own chassiPlugPoint, and the Escape component is returned.
	/// </summary>
	protected Escape CreateEscape(string partVersion, Chassi chassi) {
		Escape escape = null;
		GameObject createPart = CreateVehiclePart(PartType.Escape, partVersion, chassi.gameObject.transform.position);
		if(null != createPart) {
			escape = createPart.GetComponent<Escape> ();
			_MovePartToDesiredPosition (escape, chassi.gameObject, escape.chassiPlugPoint);

			HingeJoint2D jointBetweenSupportAndChassi = createPart.GetComponent<HingeJoint2D>();
			jointBetweenSupportAndChassi.connectedBody = chassi.gameObject.GetComponent<Rigidbody2D>();
			jointBetweenSupportAndChassi.anchor = escape.plugPoint;
			jointBetweenSupportAndChassi.connectedAnchor = escape.chassiPlugPoint;
			jointBetweenSupportAndChassi.enabled = true;
		}

		return escape;
	}
	#endregion

	#region Classes






	/// <summary>
	/// Serializable, so it can be edited in the inspector. enable gates all of phase 6, and the
	/// color defaults to white.
	/// </summary>
	[Serializable]
	public class CustomAppearence {
		public bool enable;

		public bool changeMaterial;
		public Material material;

		public bool changeColor;
		public Color color = Color.white;

		public List<string> ignoredNames = new List<string> ();
	}

	#endregion
}
