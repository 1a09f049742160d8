/*
 * Checks once at start whether fileName exists, taking the path exactly as given, and shows found,
 * not found, or the exception message in textMesh.
 */
using UnityEngine;
using System.IO;

public class ShowFileFound : MonoBehaviour {

	public TextMesh textMesh = null;
	public string fileName;
	
	// Use this for initialization
	void Start () {
		this.textMesh.text = "Verifying...";
		try {
			if(null == this.textMesh) {
				throw new UnityException("confira o [ShowFileFound]");
			}

			string fileNameFull = this.fileName;

			if(File.Exists(fileNameFull)) {
				this.textMesh.text = "found: " + fileNameFull;
			} else {
				this.textMesh.text = "not found: " + fileNameFull;
			}
		} catch(System.Exception ex) {
			this.textMesh.text = ex.Message;
		}

	}
}
