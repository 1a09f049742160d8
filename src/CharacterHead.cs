using UnityEngine;

/// <summary>
/// On the pilot's memberHead: the face shown by the objectives.
/// </summary>
public class CharacterHead : MonoBehaviour
{
	public Sprite mainHeadTexture;
}
