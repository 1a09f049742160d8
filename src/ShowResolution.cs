/*
 * Shows the screen width, height and the GameWords prefab file name once in this object's
 * TextMesh.
 */
using UnityEngine;

public class ShowResolution : MonoBehaviour {
	
	private TextMesh text;
	private string msg = string.Empty;
	
	void Start () {
		text = this.gameObject.GetComponent<TextMesh>();
		if(null == text) {
			throw new UnityException("confira o [ShowResolution]");
		}
		
		msg = string.Format( "w({0}),h({1}),Language({2})", Screen.width, Screen.height, GameWords.GetPrefabFileName()) ;
		text.text = msg;	
	}
	
	/// <summary>
	/// Atualiza a posição do texto baseado na camera
	/// </summary>
	void Update () {
		// Follows the main camera every frame: a camera at (3, 2, -10) puts the text at (3, -3,
		// 10).
		Vector3 targetuPosition = Camera.main.transform.position;
		targetuPosition.z = 10f;
		targetuPosition.x =  targetuPosition.x ;
		targetuPosition.y =  targetuPosition.y - 5f  ;	
		
		gameObject.transform.position = targetuPosition;
	}
}
