using UnityEngine;

public class ActivateRainOnSensor : MonoBehaviour
{
    GameObject _expectedObject;
    public RainFront rainFront;
    public bool activate = true;

    /// <summary>
    /// Without an inspector RainFront, uses the first active one in the scene; disables this
    /// component when there is none, which also stops Update.
    /// </summary>
    void Start()
    {
        if (rainFront == null)
            rainFront = GameObject.FindObjectOfType<RainFront>();

        if (rainFront == null)
            enabled = false;
    }

    Pilot GetMainPilot()
    {
        if (GameFlags.LevelController != null)
        {
            return GameFlags.LevelController.player1Details.pilot;
        }

        return null;
    }

    /// <summary>
    /// Keeps looking each frame until a main pilot exists, because the level controller may not be
    /// ready at Start.
    /// </summary>
    void Update()
    {
        //procurar o objeto Pilot, para configurar o _expectedObject
        if (null == _expectedObject)
        {
            var mainPilot = GetMainPilot();

            if (mainPilot != null)
            {
                _expectedObject = mainPilot.memberHead;
            }
        }
    }

    //Aplica os comportamentos/comandos na entrada
    void ActionEnter()
    {
        if (rainFront != null)
        {
            rainFront.gameObject.SetActive(activate);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Until a pilot is found _expectedObject is null and no collider can match.
        if (_expectedObject == other.gameObject)
        {
            ActionEnter();
        }
    }

}
