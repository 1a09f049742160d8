using UnityEngine;

/// <summary>
/// GUI Principal para ser usado durante o jogo com 2P
/// </summary>
public class GameMenu2P : GameMenu
{
    /// <summary>
    /// objetivos em texto sao mostrados apartir do Root
    /// </summary>
    public ObjectivesOnMenu objectivesRoot;

    /// <summary>
    /// Check if objectiveRoot is valid
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (null == objectivesRoot)
        {
            throw new UnityException("Em [GameMenu2P]  setar o [objectivesRoot]");
        }

        // The objectives root starts hidden; the paused menu turns it visible.
        ShowObjectives(false);
    }

    /// <summary>
    ///  na 2P, o next Level eh independente do Single/Extra
    /// </summary>
    protected override void CheckNextLevelExists()
    {
        LevelKey lk = GameFlags.levelKey;
        LevelKey nextLevelKey = GameRules.Levels.GetNext(lk);
        // A null key means there is no following level and nextLevelExists is left untouched.
        if(null != nextLevelKey)
        {
            // obtem o proximo nivel
            // apenas para recuperar o nome da cena
            string nextLevelName = GameRules.Names.GetLevelName(nextLevelKey);
            // The flag is set only when the scene can actually be loaded, so a named but missing
            // scene gives no next button.
            if (Application.CanStreamedLevelBeLoaded(nextLevelName))
            {
                // se exitir a  cena, tem nextLevel
                nextLevelExists = true;
            }
        }
    }

    protected override void OnObjectiveCompleted(ObjectiveGeneric objectiveControl)
    {

    }

    private void ShowObjectives(bool show)
    {
        this.objectivesRoot.gameObject.SetActive(show);
    }

    /// <summary>
    /// Left empty on purpose: the 2P game menu draws no finish menu.
    /// </summary>
    public override void ShowFinishMenu(float timeSinceFinish, bool nextLevelButton)
    {
        // nem chama o base desta classe.
    }

    /// <summary>
    /// Left empty on purpose: the 2P game menu draws no playing menu.
    /// </summary>
    public override void ShowPlayingMenu_OnGUI(float stateTime)
    {
        // nem chama o base desta classe.
    }

}
