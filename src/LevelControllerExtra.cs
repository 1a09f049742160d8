using UnityEngine;


/// <summary>
/// Specialized version of LevelController for Extra module
/// </summary>
public class LevelControllerExtra : LevelController
{
    /// <summary>
    /// Retorna o modulo para o Extra
    /// </summary>
    public override GameModule Module
    {
        get { return GameModule.Extra; }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected override void SaveLastLevelAccess()
    {
        // Both the module and the Extra key are written before saving, so the stored last level
        // points back into the Extra module.
        GameData.lastLevel.lastModule = GameModule.Extra;
        GameData.lastLevel.levelKeyExtra = GameFlags.levelKey;

        // salvar
        GameData.SaveLastLevel();
    }

    protected override void SavePoints()
    {
        // Parts (those ObjectiveNewPart unlocked) and score are saved under this.Module, which is
        // always Extra here, and only then is the temporary level score cleared.
        if (this.flagSavePartsAvaiable)
        {
            GameData.SavePartsAvaiable(this.Module);
        }
        GameData.SavePlayerScore(this.Module);
        GameData.ClearLevelScoreTemp();
    }

}
