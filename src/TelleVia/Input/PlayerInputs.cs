/*
 * Builds and serves the input names used to read each player's controls. The static constructor
 * fills one PlayerInputNames entry for Player1 and one for Player2, each name coming from
 * InputNamePattern.GetName with a fixed control key. GetInputsFor returns the entry for the given
 * player.
 */
namespace TelleVia.Input
{
	using System.Collections.Generic;
	using Axis;
	
	public static class PlayerInputs
	{
		private static Dictionary<PlayerNumber, PlayerInputNames> _inputsByPlayer;
		
		static PlayerInputs()
		{
			_inputsByPlayer = new Dictionary<PlayerNumber, PlayerInputNames>();
			
			_inputsByPlayer[PlayerNumber.Player1] = ConfigureInputNames(PlayerNumber.Player1);
			_inputsByPlayer[PlayerNumber.Player2] = ConfigureInputNames(PlayerNumber.Player2);
		}
			
		private static PlayerInputNames ConfigureInputNames(PlayerNumber playerNumber)
		{
			PlayerInputNames inputs = new PlayerInputNames();
			
			inputs.Axis1_x = 		InputNamePattern.GetName(playerNumber, "Axis1X");
			inputs.Axis1_y = 		InputNamePattern.GetName(playerNumber, "Axis1Y");
			inputs.Axis2_x = 		InputNamePattern.GetName(playerNumber, "Axis2X");
			inputs.Axis2_y = 		InputNamePattern.GetName(playerNumber, "Axis2Y");
			inputs.Brake = 			InputNamePattern.GetName(playerNumber, "Brake");
			inputs.Turbo = 			InputNamePattern.GetName(playerNumber, "Turbo");
			inputs.Door = 			InputNamePattern.GetName(playerNumber, "Door");
			inputs.ToggleLights =	InputNamePattern.GetName(playerNumber, "Light");
			inputs.Horn = 			InputNamePattern.GetName(playerNumber, "Horn");

			return inputs;
		}
		
		public static PlayerInputNames GetInputsFor(PlayerNumber playerNumber)
		{
			if (_inputsByPlayer.ContainsKey(playerNumber)) {

				return _inputsByPlayer[playerNumber];
			}

			// A player number other than Player1 or Player2 throws a UnityException and gets no
			// default names.
			throw new UnityEngine.UnityException("PlayerInputs.GetInputsFor recebeu no parametro um numero de jogador nao reconhecido pela classe");
		}
	}
}
