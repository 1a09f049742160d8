/*
 * Draws a texture in OnGUI, rotated by angle around its own center. Its position comes from the
 * transform's local position, read once in Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour
{

	public Texture2D texture;
	
	public float		angle		= 0;

	public Rect		rect;
	private Vector2	pivot;
	
	private	Vector2	pos			= new Vector2(0, 0);
    public Vector2	size		= new Vector2(128, 128);

    void Start()
    {
		UpdateSettings();
	}
	
	private void UpdateSettings()
	{
		pos	= new Vector2(transform.localPosition.x, transform.localPosition.y);
		// Centers a rect of the given size on pos. ExecuteInEditMode makes this run in the editor
		// as well.
		rect = new Rect(pos.x - size.x * 0.5f, pos.y - size.y * 0.5f, size.x, size.y);
		pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}
	//---------------
	private void OnGUI()
	{
		// Restoring GUI.matrix after drawing keeps the rotation from affecting later GUI calls.
		Matrix4x4 matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTexture(rect, texture);
		GUI.matrix = matrixBackup;
	}
}
