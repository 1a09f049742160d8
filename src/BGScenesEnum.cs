/// <summary>
/// Bg scenes enum.
/// </summary>
/// <note>
/// Cada BG tem um 'numero' para identificar seu tipo
/// E identifica a versao dele, plano de fundo normal e o plano de fundo para o segundo jogador
/// </note>
public enum BGScenesEnum {
	/// <summary>
	/// Each background takes a multiple of 10 and its 2P version adds 2, for example BG7 = 70 and
	/// BG7_2P = 72.
	/// </summary>
	BG0_Clean = 0, 
	BG0_Clean_2P = BG0_Clean + 2,
	
	
	BG5_Clean = 50,
	BG5_Clean_2P = BG5_Clean+2,
	
	
	BG7_FewClouds = 70, 
	BG7_FewClouds_2P = BG7_FewClouds + 2,
	
	
	BG10_FewClouds = 100,
	BG10_FewClouds_2P = BG10_FewClouds + 2,
	
	
	BG11_Raining = 110,
	BG11_Raining_2P = BG11_Raining + 2
	
	
}
