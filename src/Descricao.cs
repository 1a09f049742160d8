/*
 * Holds description, notes and usage lines set in the editor; no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class Descricao : MonoBehaviour {

	public string Desc;
	
	public  string Obs1;
	public string Obs2;

	public	List<string> ComoUsar = new List<string>();
}
