/// <summary>
/// Two character states, NormalDirigindo and Paradao, with the first as default.
/// </summary>
public enum SituacaoDoPersonagem {
	NormalDirigindo, 
	
	Paradao
}
