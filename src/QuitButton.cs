/*
 * Quits after escapeCount presses in total, counting both Escape keys and filtered touches, and
 * saves player options first. The count never resets, so with 2, any two presses quit, however far
 * apart. With onlyAfterUpdate set, presses before the first Update are ignored and not counted.
 */
using UnityEngine;

public class QuitButton : TouchablePhaseFiltered
{
    public int escapeCount = 2;
    public bool onlyAfterUpdate = true;
    private bool firstUpdate = false;
    private int escapeCounter = 0;

    override public void TouchingFiltered(TouchInfo touch)
    {
        QuitNow();
    }

    void Update()
    {
        
        this.firstUpdate = true;

        // Qualquer touch em qualquer lugar da tela, quit the game
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitNow();
        }
    }

    private void QuitNow()
    {
        if (onlyAfterUpdate && !firstUpdate)
            return;



        this.escapeCounter += 1;
        if (this.escapeCounter >= this.escapeCount)
        {
            GameData.SavePlayerOptions();
            Application.Quit();
        }
    }
}
