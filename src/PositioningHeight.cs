using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// <p>
/// <em>Objetivo:</em> Mover para baixo ou para cima o objeto (e outros que se movem juntos) e todos seus filhos.<br/>
/// Todos os objetos que se movem juntos devem por conter um RidigBody2D. Se houver colisores com gatilhos
/// se movendo juntos, estes gatilhos configurados NÃO DISPARARÃO.
/// </p>
/// 
/// <p>
/// <em>Como usar:</em>
/// </p>
/// <ul>
/// <li>Acrescente este script no objeto que deseja movimentar para cima ou para baixo</li>
/// <li>Em <b>"whoMovesRoot"</b> escolha o objeto mais PAI no hierarquia que dissa movimentar.</li>
/// <li>Em <b>"whoMovesMainObject"</b> escolha o OBJETO PRINCIPAL que monta a estrutura. Geralmente o PAI DE TODOS.</li>
/// <li>Em <b>"whoMovesMainBody2D"</b> escolha o RigidBody2D do objeto <u>"whoMovesMainObject"</u> que será posicionado.</li>
/// <li>Em <b>"change_Height"</b> defina a altura máxima em que o objeto deverá chegar.</li>
/// <li>Opcionalmente é possível alterar a direção de movimetação. PRA CIMA ou PRA BAIXO. (Mais pra baixo...).</li>
/// </ul>
/// </summary>
public class PositioningHeight : MonoBehaviour {
	/// <summary>
	/// Before each run OnEnable flips this when autoInvertDirection is set, so DOWN in the
	/// inspector gives UP on the first run.
	/// </summary>
	public enum Direction {
		UP, DOWN
	}
	public delegate void SimpleFunction();
	public delegate void OnPositioningDoneEventHandler();
	public event OnPositioningDoneEventHandler OnPositioningDone;

	public GameObject whoMovesRoot;
	public GameObject whoMovesMainObject;
	public Rigidbody2D whoMovesMainBody2D;
	public float movingVelocity = 1f;
	public Direction direction = Direction.DOWN;
	public bool autoInvertDirection = true;
	public float change_Height = 5f;

	public bool optionGravityZERO = true;
	public bool optionKeepVelocity = true;
	public bool optionTurnKinematic = true;

	public List<GameObject> moveTogetherObjects = new List<GameObject>();

	private Vector2 velocityOnEnable = new Vector2();
	private Vector3 startPosition = new Vector3();
	private Vector3 movingLocalDirection = new Vector3();
	private Vector3 movingWorldDirection = new Vector3();
	private Vector3 movingStep = new Vector3();



	/// <summary>
	/// The component stays disabled until some other code enables it; each enable starts one run.
	/// </summary>
	void Awake () {
		PreEnableValidations();
		LoadObjectsWithMovesTogether();
		// Turning enabled off here makes no OnEnable call for this component, so the rigid bodies
		// keep their settings until the first run.
		enabled = false;

		// Overwrites the inspector value with the main object's own Rigidbody2D; if that object
		// has none, later calls on it fail.
		whoMovesMainBody2D = whoMovesMainObject.GetComponent<Rigidbody2D> ();
	}

	/// <summary>
	/// Runs before the overwrite in Awake, so the inspector field must be set even though its value
	/// is replaced.
	/// </summary>
	private void PreEnableValidations() {
		if (null == whoMovesRoot) {
			throw new UnityException("Setar o [whoMovesRoot] no script [PositioningHeight]");
		}
		if (null == whoMovesMainObject) {
			throw new UnityException("Setar o [whoMovesMainBody] no script [PositioningHeight]");
		}
		if (null == whoMovesMainBody2D) {
			throw new UnityException("Setar o [whoMovesMainBody] no script [PositioningHeight]");
		}
	}

	/// <summary>
	/// The list is rebuilt from whoMovesRoot's hierarchy, so inspector entries are discarded; it
	/// includes every Rigidbody2D under the root, the main body too if it sits there.
	/// </summary>
	private void LoadObjectsWithMovesTogether() {
		moveTogetherObjects.Clear();
		Rigidbody2D[] bodies = whoMovesRoot.GetComponentsInChildren<Rigidbody2D> ();
		if (bodies != null) {
			foreach (Rigidbody2D body in bodies) {
				moveTogetherObjects.Add(body.gameObject);
			}
		}
	}
		
	void OnEnable () {
		// Taking the absolute value means only direction decides the sign; -5 and 5 both move 5
		// units.
		change_Height = Mathf.Abs (change_Height);

		if (autoInvertDirection) {
			if (Direction.DOWN == direction){
				direction = Direction.UP;
			} else  {
				direction = Direction.DOWN;
			}
		}

		if (Direction.UP == direction){
			movingLocalDirection.Set(0f, 1f, 0f);
		} else {
			movingLocalDirection.Set(0f, -1f, 0f);	
		}
		// Converts local up or down to world space once per run; if the object rotates during a
		// run the path does not follow.
		movingWorldDirection = whoMovesMainObject.transform.TransformDirection (movingLocalDirection);

		// localPosition here and in Update is compared with the world-space step; they agree only
		// while the parent is not rotated or scaled.
		startPosition = whoMovesMainObject.transform.localPosition;

		// Saved so each frame can restore the main body's velocity, which stops the bodies from
		// building speed while kinematic.
		if (optionKeepVelocity) {
			velocityOnEnable = whoMovesMainBody2D.velocity;
		}
		if (optionGravityZERO) {
			AllGravityScale (0f);
		}
		if (optionTurnKinematic) {
			AllKinematic(true);
		}

	}

	/// <summary>
	/// Each listed object is assumed to still have its Rigidbody2D; removing one at runtime throws
	/// here.
	/// </summary>
	private void AllGravityScale(float newValue){
		if (whoMovesMainBody2D != null) {
			whoMovesMainBody2D.gravityScale = newValue;
		}
		foreach (GameObject go in moveTogetherObjects) {
			Rigidbody2D body = go.GetComponent<Rigidbody2D> ();
			body.gravityScale = newValue;
		}
	}
	/// <summary>
	/// The main body may be set twice when it is also in the list, which gives the same result.
	/// </summary>
	private void AllKinematic(bool isKinematic){
		if (whoMovesMainBody2D != null) {
			whoMovesMainBody2D.isKinematic = isKinematic;
		}
		foreach (GameObject go in moveTogetherObjects) {
			Rigidbody2D body = go.GetComponent<Rigidbody2D> ();
			body.isKinematic = isKinematic;
		}
	}

	/// <summary>
	/// The check runs before the step, so the last frame can pass the target by up to one step,
	/// movingVelocity * deltaTime.
	/// </summary>
	void Update () {
		float diff = whoMovesMainObject.transform.localPosition.y - startPosition.y;
		if (Direction.UP == direction) {
			if (diff >= change_Height) {
				PositioningFinished ();
				return;
			}
		} else {
			if (diff <= -change_Height) {
				PositioningFinished ();
				return;
			}
		}

		CalcMovingStep ();
		MoveObjects ();

	}

	private void CalcMovingStep(){
		// For example 1 unit/s at 0.02 s per frame moves 0.02 units per frame; a height of 5 takes
		// about 250 frames.
		movingStep = movingWorldDirection * (movingVelocity * Time.deltaTime);
	}

	/// <summary>
	/// Moves by transform, not physics, so triggers on these bodies do not fire during the move.
	/// </summary>
	private void MoveObjects(){
		if (optionKeepVelocity) {
			whoMovesMainBody2D.velocity = velocityOnEnable;
		}

		foreach (GameObject go in moveTogetherObjects) {
			MoveThisObject (go);

			if (optionKeepVelocity) {
				Rigidbody2D body = go.GetComponent<Rigidbody2D> ();
				body.velocity = velocityOnEnable;
			}
		}
	}

	private void MoveThisObject(GameObject moveThis){
		Vector3 newPosition = moveThis.transform.position + movingStep;
		moveThis.transform.position = newPosition;
	}

	/// <summary>
	/// Listeners run before the disable, so they see the bodies still kinematic and without
	/// gravity.
	/// </summary>
	private void PositioningFinished(){
		if (null != OnPositioningDone) {
			OnPositioningDone ();
		}
		enabled = false;
	}

	/// <summary>
	/// Always sets gravity back to 1 and kinematic to false, not to the values from before the run.
	/// </summary>
	void OnDisable () {
		if (optionGravityZERO) {
			AllGravityScale (1f);
		}
		if (optionTurnKinematic) {
			AllKinematic(false);
		}
	}

}
