using UnityEngine;

/// <summary>
/// A perch where the owl (Coruja) lands and holds. While enabled it is registered in GameFlags,
/// where the owl looks up the objects it sees.
/// </summary>
public class ElipontoPassaro : MonoBehaviourPhysic2D
{
	public enum ElipontoType
	{
		ESTATICO = 0,
		DINAMICO = 1
	}

	public ElipontoType type;

	[Tooltip("Ponto (local) onde a coruja segura")]
	public Vector2 pontoSegurar;

	[Tooltip("Angulo (graus) da coruja enquanto segura")]
	public float anguloSegurar;

	[Tooltip("Distancia maxima do ponto de segurar para pousar")]
	public float maxDistanciaDoPontoPouso;

	[Tooltip("Preferencia entre pontos; tambem o raio em que a coruja o considera perto")]
	public float nivelPreferencia;

	[Tooltip("A coruja quebra o ponto puxando, em vez de so pousar")]
	public bool quebrarPuxando;

	[Tooltip("Opcional: o que quebra neste ponto; se vazio, o BreakableBase do objeto")]
	public BreakableBase breakable;

	public bool IsBroken
	{
		get
		{
			return null != this.breakable && this.breakable.IsBroken;
		}
	}

	public bool IsCarPart
	{
		get
		{
			return null != this.GetComponent<VehiclePart>();
		}
	}

	public Vector3 PontoSegurarWorld
	{
		get
		{
			return this.transform.TransformPoint(new Vector3(this.pontoSegurar.x, this.pontoSegurar.y, 0f));
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if(null == this.breakable)
		{
			this.breakable = this.GetComponent<BreakableBase>();
		}
	}

	void OnEnable()
	{
		GameFlags.AddEliponto(this);
	}

	void OnDisable()
	{
		GameFlags.RemoveEliponto(this);
	}

	/// <summary>
	/// The owl flies to the hold point, given in this object's local space (so it turns with it).
	/// </summary>
	public void GetCurrentTargetPointFor(ref Vector2 targetOffset, ref Vector3 birdPosition, out bool useTargetOffset)
	{
		targetOffset = this.pontoSegurar;
		useTargetOffset = true;
	}
}
