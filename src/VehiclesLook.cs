using UnityEngine;

[ExecuteInEditMode] //para dar update nas cores no editor
public class VehiclesLook :AppearanceRefresher {
	[Tooltip("Marque para atualizar propriedades de aparencia dos construtores de veiculos que estiverem na cena")]
	public bool affectVehicleConstructors;

	public string vehiclesLookResult = string.Empty;

	/// <summary>
	/// Empty override: calling it changes nothing, whatever the two fields hold.
	/// </summary>
	public override void ApplyNow ()
	{
	}
}
