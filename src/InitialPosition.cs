using UnityEngine;

/// <summary>
/// <p>
/// <em>Objetivo :</em> Localiza o objeto num lugar antes do Start e do Update iniciais. Assim quando o objeto surgir em cena ele já estará no lugar.<br/>
/// </p>
/// <p>
/// <em>Como usar :</em> Este script <b>funciona apenas uma vez</b> e deve ser o <b>PRIMEIRO</b> a ser ativado na cena<br/> 
/// Acrecente esse script na ordem de execução. E use a opção [InitAt] para informar onde deseja que o objeto surja<br/>
/// </p>
/// 
/// </summary>
public class InitialPosition : MonoBehaviour {
    /// <summary>
    /// World position, not local, so a parent's offset is ignored.
    /// </summary>
    public Vector3 InitAt = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Runs in Awake so the object is already in place before any Start or Update reads its
	/// position.
	/// </summary>
	void Awake () {
		gameObject.transform.position = InitAt;
	}
}
