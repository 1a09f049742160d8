using UnityEngine;

/// <summary>
/// Apenas informar algumas mensagens para o player
/// </summary>
public class GUIHelper : GUI_BASE
{
    /// <summary>
    /// Informar na coordenadas do CANVAS ou coordenada REAL
    /// </summary>
    public float textApparentTop, textApparentLeft;

    /// <summary>
    /// Informar na coordenadas do CANVAS ou coordenada REAL
    /// </summary>
    public float textApparentHeight, textApparentWidth;

    public GUIStyle guiStyle;

    private Rect textRect;

    public string Text = string.Empty;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    protected override void CalculateRectangles()
    {
        // The label always covers the whole screen; the apparent top, left, height and width
        // fields are not used here.
        this.textRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    void OnGUI()
    {
        // mostrar o text
        GUI.Label(textRect, this.Text, this.guiStyle);
    }
}
