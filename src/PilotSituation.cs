using System;

/// <summary>
/// Physical situation of a pilot; the joystick chooses its command mapping by it. Set in the
/// inspector; NormalDirigindo by default.
/// </summary>
[Serializable]
public class PilotSituation
{
	public SituacaoDoPersonagem situacao = SituacaoDoPersonagem.NormalDirigindo;
}
