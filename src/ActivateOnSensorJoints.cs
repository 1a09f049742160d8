using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Essa classe adiciona um comportamento no objeto atual para que outro objeto que configurarmos
/// Ative/Desative ou Lance alguns scripts como, RigidBody<?>, Collider<?>, Joint<?>
/// </summary>
public class ActivateOnSensorJoints : MonoBehaviour {
	public bool enableJoints;
	public List<GameObject> expectedObjects = new List<GameObject>();
	public List<Joint2D> joints = new List<Joint2D>();

    //Cache
    private HashSet<GameObject> _expectedObjects = new HashSet<GameObject>();


	private void Awake() {
		foreach (var item in expectedObjects) {
			_expectedObjects.Add(item);
		}
	}
	private void OnEnable() {
	}
	void Start () {
	}
	void Update () {
	}

	//Aplica os comportamentos/comandos na entrada
	private void ActionEnter() {
		foreach (var item in joints) {
			// The same value is applied to every joint, so one sensor can only turn them all on or
			// all off.
			item.enabled = enableJoints;
		}
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (_expectedObjects.Contains(other.gameObject)) {
			ActionEnter();
		}
	}
}
