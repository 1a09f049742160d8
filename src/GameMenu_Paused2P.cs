using UnityEngine;

/// <summary>
/// Exclusivo para o Modo 2 jogadores
/// </summary>
public class GameMenu_Paused2P : GameMenu_Paused
{
    /// <summary>
    /// objetivos em texto sao mostrados apartir deste root
    /// </summary>
    public ObjectivesOnMenu objectivesRoot;

    /// <summary>
    /// Module review
    /// </summary>
    public string MenuLevels2P = "Chapter1-2P";


    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Verificar se temos o objetivo pois vai ser um prefab
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        // The root is checked on every enable, because this menu is a prefab that may be reused.
        if(null == this.objectivesRoot)
        {
            throw new UnityException("Em [GameMenu_Paused2P]  setar o [objectivesRoot]");
        }

        this.objectivesRoot.TurnVisible_GamePaused();

    }

    void OnDisable()
    {
        // Pairs with TurnVisible_GamePaused in OnEnable, so objectives hide whenever the paused
        // menu goes away.
        this.objectivesRoot.TurnInvisible_GameRolling();
    }


    /// <summary>
    /// Retangulos para encaixotar a imagem
    /// </summary>
    protected override void CalculateRectangles()
    {
        base.CalculateRectangles();
    }

    /// <summary>
    /// Animacao de passar por cima
    /// </summary>
    protected override void CalculateEnteringButtonsEffect()
    {
        // % entre 0 e 1
        float t = timeSincePaused / intervalEnterPause;

        // Buttons slide in from off-screen left, starting one Resume button width left of zero.
        float pos_a = 0 - buttonSizeFixed_Resume.width;
        float pos_b = this.buttonSizeFixed_Exit.x;
        float posx = Mathf.Lerp(pos_a, pos_b, t);

        // Exit moves at twice the offset, capped at its fixed x; for example t 0.5 between -100 and
        // 200 gives posx 50 and Exit x 100.
        this.currentRect_Exit.Set(Mathf.Min(posx * 2, pos_b)
                                , this.currentRect_Exit.y
                                , this.currentRect_Exit.width
                                , this.currentRect_Exit.height);

        this.currentRect_Audio.Set(posx
                                , this.currentRect_Audio.y
                                , this.currentRect_Audio.width
                                , this.currentRect_Audio.height);
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Mostrar o menu no momento em que o game esta em solo
    /// </summary>
    protected override void ShowPausedMenu()
    {
        // todos os botoes na tela
        // somente 1 botao, logo:        
        this.CalculateEnteringButtonsEffect();
    }

    protected override void ShowObjectiveHelper()
    {
        // este objetivo esta exclusivamente integrado
        // no componente ObjectivesOnMenu
    }

    /// <summary>
    /// NAO CHAMA O BASE pois eh diferente
    /// </summary>
    protected override void ExitAction()
    {
        // The base exit is not called; 2P exits to the MenuLevels2P scene instead.
        GameData.Tracer.Write("ExitAction");
        SceneManager.LoadSceneUsingLoader(this.MenuLevels2P);        
    }

}
