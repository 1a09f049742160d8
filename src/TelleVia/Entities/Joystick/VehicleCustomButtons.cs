/*
 * Holds a vehicle's own touch layout. It has screen fractions for the region splits and cuts,
 * which Joystick_1_TwoHands multiplies by Screen.width or Screen.height, and four CustomButton
 * entries whose enable, visible, rect and texture fields replace the joystick defaults.
 */
using UnityEngine;


namespace TelleVia.Entities.Joystick
{
	public class VehicleCustomButtons : MonoBehaviour
	{
		[Tooltip("Até onde é a area do REVERSE")]
		public float region2Start;
		[Tooltip("Onde começa a área do ACELERADOR")]
		public float region3Start;
		[Tooltip("Corte Horizontal:\nfração da tela onde estão\nREVERSO, BRAKE e ACCELERATOR ")]
		public float horizontalCut1;
		[Tooltip("Corte Horizontal:\nfração da tela até onde vai o botao de TURBO")]
		public float horizontalCut2;
		[Tooltip("Corte Horizontal:\nespecifico para o freio. Para liberar mais área de toque na tela")]
		public float horizontalCutBrake;

		/// <summary>
		/// Configurações de botoes
		/// </summary>
		public CustomButton customReverse = new CustomButton();
		
		public CustomButton customBrake = new CustomButton();
		
		public CustomButton customAccelerator = new CustomButton();
		
		public CustomButton customTurbo = new CustomButton();

	}
}
