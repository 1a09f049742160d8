/*
 * Shows and hides a dialog object, switching which camera is enabled, and raises show, hide, yes
 * and no events. Start gives itself to every MsgBoxButton under objectToShow, then hides the
 * dialog, so the buttons can report back.
 */
using UnityEngine;

public class MsgBox : MonoBehaviour 
{
    public GameObject objectToShow;

    public Camera cameraOnShow;
    public Camera cameraOnHide;
    

    public delegate void MessageBoxEventHandler();
    public event MessageBoxEventHandler OnShow;
    public event MessageBoxEventHandler OnHide;
    public event MessageBoxEventHandler OnYes;
    public event MessageBoxEventHandler OnNo;


    void Validations()
    {
        if (null == objectToShow)
        {
            throw new UnityException("O [MessageBox] precisa de um objeto interno setado em [objectToShow]");
        }
    }

    void Start()
    {
        Validations();

        // Passing true includes inactive children, so buttons inside a hidden dialog are still
        // found.
        var buttons = objectToShow.GetComponentsInChildren<MsgBoxButton>(true);
        if (buttons != null)
        {
            foreach (var button in buttons)
            {
                button.msgBox = this;
            }
        }

        objectToShow.SetActive(false);

    }

    void Update()
    {

    }

    public void Show()
    {
        objectToShow.SetActive(true);

        if(null != cameraOnHide)
        {
            cameraOnHide.enabled = false;
        }

        if(null != cameraOnShow)
        {
            cameraOnShow.enabled = true;
        }

        // The event fires after the object and cameras have been switched, so handlers see the
        // dialog already in its new state.
        Trigger_OnShow();
    }

    public void Hide()
    {
        objectToShow.SetActive(false);

        if (null != cameraOnShow)
        {
            cameraOnShow.enabled = false;
        }

        if (null != cameraOnHide)
        {
            cameraOnHide.enabled = true;
        }
        Trigger_OnHide();
    }

    public void Trigger_OnShow()
    {
        if(null!= OnShow)
        {
            OnShow();
        }
    }

    public void Trigger_OnHide()
    {
        if(null != OnHide)
        {
            OnHide();
        }
    }

    /// <summary>
    /// The yes and no buttons call this before Hide, so OnYes or OnNo always runs before OnHide.
    /// </summary>
    public void Trigger_OnYes()
    {
        if (null != OnYes)
        {
            OnYes();
        }
    }

    public void Trigger_OnNo()
    {
        if(null != OnNo)
        {
            OnNo();
        }
    }


}
