/*
 * A menu camera that uses CameraMenu_Base as is and does nothing extra when the index changes.
 */
using UnityEngine;

public class CameraMenu : CameraMenu_Base {
		
	
	protected  override void OnIndexChange ()
	{
		
	}
}
