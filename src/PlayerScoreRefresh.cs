using UnityEngine;
using System.Collections.Generic;
using TelleVia.Rules.LevelAccess;

/// <summary>
/// Sets each level button's locked or star sprite from the player's saved score for the current
/// menu's module.
/// </summary>
public class PlayerScoreRefresh : MonoBehaviour {
	
	public List<MenuLevels> Groups;
	
	void Start () {
        GameData.Tracer.Write("PlayerScoreRefresh.Start() - ini ");

        if (!GameData.isLoaded)
        {
            GameData.Tracer.Write("*** PlayerScoreRefresh.Start() - GameData.LoadData - ini ");
            // The data is loaded on demand so this screen also works when opened directly.
            GameData.LoadData();
            GameData.Tracer.Write("*** PlayerScoreRefresh.Start() - GameData.LoadData - end ");
        }
		
		Refresh();

        GameData.Tracer.Write("PlayerScoreRefresh.Start() - end ");
	}//fim do metodo
	
	public void Refresh()
	{
		// Held for the whole refresh and released in finally, even if a lookup throws.
		GameData.Lock();
		
		try {
            GameData.Tracer.Write("PlayerScoreRefresh.Refresh() - Atualizando as imagens dos botoes das fases - ini");
            var currentModule = GameRules.Names.GetModuleForThisMenu(Application.loadedLevelName);
            var playerScoreCurrentModule = GameData.playerScoreFor(currentModule);
			// Buttons are found through child components, not through the row lists.
			foreach(MenuLevels group in Groups)
			{
				// obter os botoes do grupos atual que esta em loop (foreach)
				LevelButton[] allButtons = group.gameObject.GetComponentsInChildren<LevelButton>();
				
				// loop em todas as listas de botoes do grupo atual
				if(null != allButtons)
				{
					foreach(LevelButton button in allButtons)
					{					
						// localizar o LevelInfo refernete ao botao em execucao
						int imageIndex = 0;
                        LevelKey levelKey = button.GetLevelKey(currentModule, group);
						LevelInfo levelInfo = playerScoreCurrentModule.getLevelInfo(levelKey);
						int stars = levelInfo.getObjectivesCompletedCount();
						
                        // The first level of a chapter is always open; any level with stars is
                        // open and shows stars + 1, e.g. 2 stars gives index 3.
                        if (GameRules.Levels.IsFirstLevelOfChapter(group.groupID, levelInfo.ID) || stars > 0)
						{

						    // pois ja esta liberado, porem sem estrelas
							imageIndex = (stars + 1); 
						}
                        else if (GameRules.Levels.IsSpecialLevel(levelKey.levelID))
                        {
                            // A special level starts as open and is locked again when any
                            // dependent level is missing or has fewer than three stars.
                            imageIndex = 1;
							
							// se nao eh marcada parta ser sempre liberada, entao verifica as fases dependentes
							//
							// Executando apenas; pois nao e sempre liberada
							if (!button.alwaysLiberated)
							{
								// Verificar fases dependentes
								
								// loop na lista de fases necessarias para completar com 3 estrelas
								for(int levelPlayed = button.levelDependentFirst; levelPlayed <= button.levelDependentLast; levelPlayed++)
								{
	                                // Dependent levels are looked up by their number converted to
	                                // text.
	                                LevelInfo currentPlayedLevelInfo = playerScoreCurrentModule.getLevelInfo(levelKey.chapterID, levelKey.groupID, levelPlayed.ToString());
									
	                                // se o level nao existe, e fase especial esta bloqueada
									if(currentPlayedLevelInfo == null)
									{
										imageIndex = 0;
										break;
									}
									
	                                if (currentPlayedLevelInfo.getObjectivesCompletedCount() < 3)
	                                {
										// esse level nao esta liberado (1, 2 fases nao completadas com 3 estrelas)
	                                    imageIndex = 0;
										break;
	                                }
								}//fim do FOR
							}
								
                        }
						else
						{
							// Por ultimo: se nenhum deles completado com 3estrelas, entao desbloqueie apenas a primeira fase
							LevelKey previousLevelKey = GameRules.Levels.GetPrevious(levelKey);
							// An ordinary level opens only if the previous one has at least one
							// objective done; otherwise it stays at 0.
							LevelInfo previousInfo = playerScoreCurrentModule.getLevelInfo(previousLevelKey);
							
							// verificar se a fase esta liberada
							if(null != previousInfo)
							{
								int previouslevelInfoCount = previousInfo.getObjectivesCompletedCount();
								if(previouslevelInfoCount > 0)
								{
									// Se no anterior a fase atual ao menos 1 objetivo foi completado, entao sera desbloqueado
									imageIndex = 1;
								}
							}
						}//fim VERIFICACOES
							
						
						// Pronto. FAse referente ao botao corrente liberado e configurado
						// Atribuir a imagem no botao
						button.SetSprite(imageIndex);
						
					}//fim do foreach (all buttons)
				}//fim do (if != null)
				
			}//fim do 'foreach (groups)
			

            GameData.Tracer.Write("PlayerScoreRefresh.Refresh() - Atualizando as imagens dos botoes das fases - fim");
			
		} finally
		{
			GameData.Unlock();
		}
	}//fim do metodo
}
