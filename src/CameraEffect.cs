/*
 * Chase camera that drives its Rigidbody2D so it leads a character in the direction the character
 * moves, and eases the field of view toward a value chosen by mode. Start checks the character,
 * its Rigidbody2D and the Camera, then snaps the camera's x and y onto the target. Each Update
 * moves first, then zooms. The zoom uses a fixed target set through FixedFieldOfView, the finish
 * view after OnFinish, a breathing zoom while Time.timeScale is 0, or a speed band otherwise.
 */
using UnityEngine;
using AlnoRo;
using AlnoRo.Camera;
using AlnoRo.Camera.Functions;

public class CameraEffect : MonoBehaviourPhysic2D {
    // objeto perseguido //
    private Camera _camera;
    public CharacterMember chaseCharacter;
    private GameObject chaseObject;
    private Rigidbody2D chaseBody;
    // controloadores //
    public int fieldOfView1=25;
    public float velocity1=1;
    public int fieldOfView2=35;
    public float velocity2=10;
    public int fieldOfView3=45;
    public float velocity3=15;
    public int fieldOfView4=55;
    public float velocity4=20;
    public int fieldOfView5=65;
    public float fieldOfView_Finish = 30;
    public int pausedFieldOfViewMax=100;
    public int pausedFieldOfViewMin=100;
    public int currentVelocity;
    public float maxTargetVelocity=15;
    public float maxDistanceFromTarget=10;
    public float velocityReaction=1;
    private bool flagFinish;
    private bool aproximando;
	private int fieldOfView;
	private float lerp;
	private bool flagFixedFieldOfView;
    
	protected override void Awake ()
	{
		base.Awake ();
	}

	void Start () {
		// encontra o objeto perseguido //
		if (null == chaseCharacter) {
			throw new UnityException("A camera perseguidora precisa de um [ChaseCharacter]");
		}
		chaseObject=chaseCharacter.gameObject;
		if (null == chaseObject) {
			throw new UnityException("A camera perseguidora precisa de um [ChaseCharacter] que faça parte de um GameObject");
		}
		chaseBody = chaseObject.GetComponent<Rigidbody2D>();
		if (null == chaseBody) {
			throw new UnityException("A camera perseguidora precisa de um [ChaseCharacter] que tenha um RigidBody2D");
		}
		_camera = gameObject.GetComponent<Camera> ();
		
		if (null == _camera) {
			throw new UnityException ("O [CameraEffect] so pode ser adicionado a um gameobject que tenha um componente Camera");
		}
		// ajusta a posição //
		PositioOnTarget ();
	}
	
	private void PositioOnTarget ()
	{
		Vector3 chasePositionAccordingWithTarget = chaseObject.transform.position;
		Vector3 newCameraPosition = transform.position;
		newCameraPosition.x = chasePositionAccordingWithTarget.x;
		newCameraPosition.y = chasePositionAccordingWithTarget.y;
		transform.position = newCameraPosition;
	}
	// Update is called once per frame
	void Update () {
		UpdateChasingPosition ();
		UpdateFieldOfView ();
	}
	public void OnFinish(){
		flagFinish = true;
	}
	public void FixedFieldOfView(int _fieldOfView, float _lerp){
		flagFixedFieldOfView = true;
		lerp = _lerp;
		fieldOfView = _fieldOfView;
	}
	public void SetNormalBehavior(){
		flagFixedFieldOfView = false;
	}

	protected virtual void UpdateChasingPosition() {
		Vector2 velocity=chaseBody.velocity;
		// Each velocity axis becomes a lead fraction of maxTargetVelocity, clamped to -1..1.
		float velocityXScale = velocity.x/maxTargetVelocity;
		if(velocityXScale>1){
			velocityXScale=1;
		}else if(velocityXScale<-1){
			velocityXScale=-1;
		}
		float velocityYScale = velocity.y/maxTargetVelocity;
		if(velocityYScale>1){
			velocityYScale=1;
		}else if(velocityYScale<-1){
			velocityYScale=-1;
		}
		// esta adaptado para inverter (+ pra frente, - pra trás)
		float desired_DistanceX = velocityXScale * maxDistanceFromTarget;
		float desired_DistanceY = velocityYScale * maxDistanceFromTarget;
		Vector2 currentDistance = new Vector2 (
			gameObject.transform.position.x - chaseObject.transform.position.x, 
			gameObject.transform.position.y - chaseObject.transform.position.y);
		float neededVelocity_X = desired_DistanceX - currentDistance.x;
		float neededVelocity_Y = desired_DistanceY - currentDistance.y;
		// Camera velocity is the target's velocity plus a correction toward the desired lead.
		// Target vx 7.5 with max 15 gives 0.5, which is 5 units ahead at maxDistanceFromTarget 10;
		// if the camera is 2 ahead, reaction 1 gives 7.5 + 3 = 10.5.
		Vector2 calculatedVelocity = new Vector2 (
			velocity.x + neededVelocity_X * velocityReaction, 
			velocity.y + neededVelocity_Y * velocityReaction);
		body2D.velocity = calculatedVelocity;
	}

	protected virtual void UpdateFieldOfView() {
		// A fixed field of view takes priority over the finish and pause modes.
		if (flagFixedFieldOfView) {
			_camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, fieldOfView, lerp * Time.deltaTime);
			return;
		}
		if (flagFinish) {
			// Mathf.Lerp clamps its step, so the view covers lerp·deltaTime of the remaining gap
			// each frame, about 0.5% at 0.3 and 60 fps.
			lerp = 0.3f;
			_camera.fieldOfView = Mathf.Lerp (_camera.fieldOfView, fieldOfView_Finish, lerp * Time.deltaTime);
		} else if (Time.timeScale == 0) {
			// While paused the view alternates. It eases toward pausedFieldOfViewMax until within
			// 2, then aproximando turns on and it eases toward pausedFieldOfViewMin until within
			// 2. After that the flag clears and it heads back out.
			if (aproximando && _camera.fieldOfView>pausedFieldOfViewMin+2) {
				fieldOfView = pausedFieldOfViewMin;
				lerp = 0.25f;
				aproximando = true;
			} else {
				fieldOfView = pausedFieldOfViewMax;
				lerp = 0.25f;
				if (aproximando) {
					aproximando = false;
				}
				if (_camera.fieldOfView > pausedFieldOfViewMax - 2) {
					aproximando = true;
				}
			}
			// A constant step of one sixtieth keeps the paused zoom moving the same amount each
			// frame.
			_camera.fieldOfView = Mathf.Lerp (_camera.fieldOfView, fieldOfView, lerp * 0.016666668f);
		} else {	//com a pausa estoura o delta time e a camera se movimenta demais.
			aproximando = false;
			// The speed is truncated to an int before banding: 12.7 becomes 12, which falls under
			// velocity3 with the defaults and selects fieldOfView3 = 45 at lerp 0.3.
			currentVelocity = (int)chaseBody.velocity.magnitude;
			// distancias //
            if (currentVelocity < velocity1)
            {
                fieldOfView = fieldOfView1;
                lerp = 0.2f;
            }
            else if (currentVelocity < velocity2)
            {
                fieldOfView = fieldOfView2;
                lerp = 0.5f;
            }
            else if (currentVelocity < velocity3)
            {
                fieldOfView = fieldOfView3;
                lerp = 0.3f;
            }
            else if (currentVelocity < velocity4)
            {
                fieldOfView = fieldOfView4;
                lerp = 0.3f;
            }
            else
            {
				fieldOfView = fieldOfView5;
				lerp = 0.3f;
            }
			_camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, fieldOfView, lerp * Time.deltaTime);
		}
	}
}
