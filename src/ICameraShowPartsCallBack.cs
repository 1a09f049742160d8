/*
 * Single-method callback interface, OnFinishCameraShowParts, taking no parameters and returning
 * nothing.
 */
using UnityEngine;

public interface ICameraShowPartsCallBack 
{
	void OnFinishCameraShowParts();
}//EOF
