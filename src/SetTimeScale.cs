using UnityEngine;

/// <summary>
/// <p>
/// <em>OBJETIVO</em> : Melhorar a taxa de quadros por segundo.
/// </p>
/// <p>
/// <em>COMO USAR</em> : Acrescente este script em qualquer objeto. Ele executa apenas quando o atributo [apply] for selecionado. 
/// Use o atributo [newValue] para definir o valor da taxa de quadros por segundo desejado.
/// </p>
/// </summary>
public class SetTimeScale : MonoBehaviour {
	/// <summary>
	/// A one-shot flag cleared after use; changes apply on the next Update.
	/// </summary>
	public bool apply;

	public int currentFPS;
	public float newValue = 1f;
	public int applyFPS = 30;

	void Update () {
		// Shows physics steps per game second; for example 0.02 gives 50.
		currentFPS = (int)(1f / Time.fixedDeltaTime);
		if (apply){
			apply = false;
			Time.timeScale = newValue;
			// Keeps physics steps per real second at applyFPS; for example scale 0.5 at 30 gives
			// 0.5/30 ≈ 0.0167 s.
			Time.fixedDeltaTime = newValue / applyFPS;
		}
	}
}
