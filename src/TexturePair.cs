/*
 * Value type holding two texture references together.
 */
using UnityEngine;

public struct TexturePair {
	public Texture2D texture1;
	public Texture2D texture2;
}
