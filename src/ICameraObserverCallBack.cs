/*
 * Single-method callback interface, OnFinishCameraObserver, taking no parameters and returning
 * nothing.
 */
using UnityEngine;

public interface ICameraObserverCallBack 
{
	void OnFinishCameraObserver();
}//EOF
