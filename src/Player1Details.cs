/*
 * PlayerDetails subclass with no members, giving a component type distinct from Player2Details.
 */
using UnityEngine;

public class Player1Details:PlayerDetails
{
	public Player1Details()
	{
	}
}
