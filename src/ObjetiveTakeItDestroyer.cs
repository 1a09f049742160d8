/*
 * Decides whether an object name should be destroyed: an empty onlyThisObjects matches every name,
 * otherwise only the listed names match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjetiveTakeItDestroyer:MonoBehaviour
{
	public List<string> onlyThisObjects=new List<string>();
	private HashSet<string> _objects=new HashSet<string>();

	public ObjetiveTakeItDestroyer()
	{
	}
	
	void Awake()
	{
		// The list is copied once here; HasToDestroy reads only the copy, so later edits to
		// onlyThisObjects have no effect.
		foreach(string str in onlyThisObjects){
			_objects.Add(str);
		}
	}
	
	public bool HasToDestroy(string name)
	{
		if(_objects.Count==0){
			return true;
		}
		return _objects.Contains(name);
	}
}
