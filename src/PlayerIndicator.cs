using UnityEngine;


/// <summary>
/// Indicador visual que segue a cabeca do piloto do player informado
/// </summary>
public class PlayerIndicator : MonoBehaviour
{
    /// <summary>
    /// Habilitar o indicador
    /// </summary>
    public bool indicatorEnable;


    public PlayerNumber playerNumber = PlayerNumber.Player1;

    void OnEnable()
    {
        // With indicatorEnable false the object deactivates itself as soon as it is enabled.
        if (!this.indicatorEnable)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (null != GameFlags.LevelController)
            { 
                // The chaser follows the pilot's head only when the controller, details, pilot and
                // ChaserSimple all exist; otherwise it stays put.
                PlayerDetails playerDetails = GameFlags.LevelController.GetPlayerDetails(this.playerNumber);
                if (null != playerDetails && null != playerDetails.pilot)
                {
                    ChaserSimple chase = gameObject.GetComponent<ChaserSimple>();

                    if (null != chase)
                    {
                        chase.chaseObject = playerDetails.pilot.memberHead;
                        chase.enabled = true;
                    }
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }


}
