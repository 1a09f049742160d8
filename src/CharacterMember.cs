using UnityEngine;

/// <summary>
/// Marks a body part of a pilot and points back to it.
/// </summary>
public class CharacterMember : MonoBehaviour
{
	public Pilot pilot;
}
