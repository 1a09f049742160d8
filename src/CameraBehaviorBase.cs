/*
 * Base for camera behaviours. Awake caches the sibling Camera and throws if there is none, and
 * subclasses supply target assignment and event subscription.
 */
using UnityEngine;

public abstract class CameraBehaviorBase: MonoBehaviourPhysic2D
{
		protected Camera _camera;

		public abstract void SetTarget (GameObject target);

		public abstract void SignEvents ();

		protected override void Awake ()
		{
				base.Awake ();
				_camera = gameObject.GetComponent<Camera> ();
				if (null == _camera) {
						throw new UnityException ("O [CameraBehaviorBase] so pode ser adicionado a um gameobject que tenha um componente Camera");
				}
		}

		protected virtual void Start ()
		{
		}
}
