using UnityEngine;
using System;
namespace EVRERA.Renderers
{
	/// <summary>
	/// Serializable so it shows as a nested group in the inspector.
	/// </summary>
	[Serializable]
	public class CustomAppearance
	{
		public bool changeColor;
		public Color color = Color.white;
		public bool changeMaterial;
		public Material material;

		public CustomAppearance ()
		{
		}

		public bool enabled {
			get {
				// Enabled when either change is on.
				return changeColor || changeMaterial ? true : false;
			}
		}

		/// <summary>
		/// Se os dois objetos habilitados são iguais. Ou seja o A aplica as mesmas aparencias que o B
		/// </summary>
		/// <param name="other">Other.</param>
		public bool Equals(CustomAppearance other) {
			// Color is compared even when changeColor is off, so two disabled appearances with
			// different colours are not equal.
			bool equals = (this.changeColor == other.changeColor) && (this.color == other.color) && (this.changeMaterial == other.changeMaterial);
			// When neither side changes material, the materials are not compared.
			if (this.changeMaterial || other.changeMaterial) {
				if (this.material != null){
					equals &= (this.material == other.material);
				} else if (other.material != null){
					equals = false;
				}
			}
			
			return equals;
		}
	}
}
