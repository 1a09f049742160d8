/*
 * Chooses the level a continue action should open. It starts from the last single-player level
 * recorded in GameData.lastLevel and walks forward with GetNext over normal and special levels.
 * Levels that are fully completed or refused by LevelAccessRules are skipped, and the first
 * remaining level is returned. If that level's scene cannot be loaded, the result asks for the
 * level menu instead.
 */
using System;

using TelleVia.Rules.LevelAccess;

namespace TelleVia.Rules
{
    public static class KeepPlaying
    {
        public class KeepPlayingResult
        {
            //Level que sera jogado
            public LevelKey selectedLevelToPlay;
            
            //Se as informações devem ser atualizadas no menu dos levels
            public bool showMenuLevelsFor;
        }

        public static KeepPlayingResult GetDetailsToContinuePlaying()
        {
            //vars outputs
            KeepPlayingResult result = new KeepPlayingResult();

            try
            {
                GameData.Tracer.Write("KeepPlaying - GetLevelToContinue");

                //obtem o ultimo level aberto para o jogador
                LevelKey lastLevelKey = null;

                // With no lastLevel data, or no single-player level played, the result stays
                // empty.
                if (GameData.lastLevel != null)
                {
                    lastLevelKey = GameData.lastLevel.GetLastLevelPlayed(GameModule.SinglePlayer);
                }

                if(lastLevelKey != null)
                {
                    GameData.Tracer.Write("KeepPlaying-Last    =[" + GameRules.Names.GetLevelName(lastLevelKey) + "]");
                    
                    LevelKey currentLevel = lastLevelKey;

                    // Trace: if the last level is "Level-1-1-4" with three objectives done, the
                    // walk moves to S1; if S1 has one objective done, S1 is selected. Because
                    // GetNext never leaves the chapter, the loop stops with no selection after S3
                    // of group 3.
                    while (result.selectedLevelToPlay == null)
                    {
                        if (GameRules.Levels.IsCompletedFull(currentLevel))
                        {
                            currentLevel = GameRules.Levels.GetNext(currentLevel, LevelTypeFiltering.All);

                            if (currentLevel == null)
                            {
                                break;
                            }
                        }
                        else
                        {
                            LevelAccessRules.Response openResponse = LevelAccessRules.CanOpenThisLevel(currentLevel);
                            if (openResponse == LevelAccessRules.Response.AccessLibered)
                            {
                                result.selectedLevelToPlay = currentLevel;
                            }
                            else
                            {
                                GameData.Tracer.Write("KeepPlaying-NoAccess=[" + GameRules.Names.GetLevelName(currentLevel) + "]");

                                currentLevel = GameRules.Levels.GetNext(currentLevel, LevelTypeFiltering.All);

                                if (currentLevel == null)
                                {
                                    break;
                                }
                            }
                        }
                    } // while (result.selectedLevelToPlay == null)					

					if(result.selectedLevelToPlay != null)
					{
	                    string levelName = GameRules.Names.GetLevelName(result.selectedLevelToPlay);					
						if (SceneManager.CanLoad(levelName))
						{
							GameData.Tracer.Write("KeepPlaying-Selected=[" + levelName + "]");
						}
						else 
						{
							// selectedLevelToPlay stays set alongside the flag.
							result.showMenuLevelsFor = true;
						}
					}
                } // if(lastLevelKey != null)
            }
            catch (Exception ex)
            {
                GameData.Tracer.Write("KeepPlaying - GetLevelToContinue - ERRO: " + ex.Message);
                // Any exception, such as a FormatException from a non-numeric ID, clears both
                // outputs, so the caller gets neither a level nor a menu request.
                result.selectedLevelToPlay = null;
                result.showMenuLevelsFor = false;
            }

            return result;
        }
    }
}
