using UnityEngine;


/// <summary>
/// This behavior should be put on the same Game Object as the LevelController
/// </summary>
public class WaitingForPlayers : MonoBehaviour
{
    private LevelController _levelController;

    void Awake()
    {
        this._levelController = gameObject.GetComponent<LevelController>();
        if(null == this._levelController)
        {
            throw new UnityException("WaitingForPlayers deve ser usado no mesmo gameobject do LevelController");
        }

        // Subscribes in Awake so no first joystick use is missed; unsubscribed in OnDestroy.
        GameEvents.instance.OnJoystickFirstUsage += OnJoystickFirstUsage;
    }

    void OnDestroy()
    {
        GameEvents.instance.OnJoystickFirstUsage -= OnJoystickFirstUsage;
    }

    private void OnJoystickFirstUsage(IJoystick j)
    {
        this.VerifyAllJoysticksUsed();
    }

    /// <summary>
    /// Verifica se TODOS os joysticks envolvidos ja foram utilizados
    /// </summary>
    private void VerifyAllJoysticksUsed()
    {
        // Stays false for any module other than SinglePlayer, Extra or TwoPlayers, so no ready
        // event fires for those.
        bool usedAll = false;

        if (_levelController.Module == GameModule.SinglePlayer || _levelController.Module == GameModule.Extra)
        {
            // cuida apenas do joystick do player 1
            usedAll = _levelController.player1Details.joystick.flagJoystickUsed;
        }
        else if(_levelController.Module == GameModule.TwoPlayers)
        {
            // A TwoPlayers module on a controller that is not LevelController2P cannot be checked,
            // so it throws instead of waiting forever.
            LevelController2P lc = (this._levelController as LevelController2P);

            // nao verifica se forem diferentes
            if(null != lc)
            {
                // cuida do joystick do player1 e Player2
                usedAll = lc.player1Details.joystick.flagJoystickUsed
                       && lc.player2Details.joystick.flagJoystickUsed;
            }
            else
            {
                throw new UnityException("WaitingForPlayers caiu em excecao verifique");
            }
        }


        // mandar um evento, e destruir o componente para eliminar redundancias.        
        if(usedAll)
        {
            GameEvents.instance.Trigger_OnAllPlayersReady();
            // Removing the component makes sure the ready event is sent at most once, since
            // OnDestroy also unsubscribes.
            Destroy(this);
        }
    }
}
