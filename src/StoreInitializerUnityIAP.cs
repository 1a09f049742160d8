using UnityEngine;

/// <summary>
/// Store initializer unity I.
/// Initialize the singleton "StoreController Instance" that using UnityIAP
/// Attach in GameObject NewVersionDetector.
/// </summary>
public class StoreInitializerUnityIAP : MonoBehaviour {
	
	/// <summary>
	/// The counter is static and never decremented, so only the first instance ever starts the
	/// store. Every later copy destroys its own GameObject.
	/// </summary>
	static int instanceCount = 0;
	
	private void Awake() {
		instanceCount++;
		if(instanceCount == 1) {
			//inicializa a loja
			GameData.Tracer.Write("[" + gameObject.name + "][StoreInitializerUnityIAP][Awake()] Inicializando a loja");
			TelleVia.Store.Logic.Instance.Initialize();
		} else {
			GameData.Tracer.Write("[" + gameObject.name + "][StoreInitializerUnityIAP][Awake()] skip second instances");
			Destroy(gameObject);
		}
	}
	
}
