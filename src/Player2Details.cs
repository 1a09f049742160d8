/*
 * PlayerDetails subclass with no members, giving a component type distinct from Player1Details.
 */
using UnityEngine;

public class Player2Details:PlayerDetails
{
	public Player2Details()
	{
	}
}
