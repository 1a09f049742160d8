/*
 * Draws a texture with GUI.DrawTexture in OnGUI and blinks it on and off on a real-time interval.
 * The rectangle is scaled from rectApparent by the GUI_BASE proportional calculation.
 */
using UnityEngine;


public class GUI_PiscaPiscaEffect : GUI_BASE {

    public Texture2D texture;
    public Rect rectApparent;
    public ScaleMode scaleMode;
    public bool isVisibleNow = true;
    public float interval = 1.0f;
    public bool DoRefresh;

    float lastTime;
    Rect rectCalculated;

    protected override void Start()
    {
        base.Start();

        if (null == texture)
        {
            // Start throws when no texture is assigned.
            throw new UnityException("GUI_PiscaPiscaEffect so pode ser usado onde exitir uma [texture]");
        }

        lastTime = Time.realtimeSinceStartup;
    }

    protected override void CalculateRectangles()
    {
        rectCalculated = CalculateProporcional(rectApparent);
    }

    void Update()
    {
        if (Time.realtimeSinceStartup - lastTime > interval)
        {
            isVisibleNow = !isVisibleNow;
            lastTime = Time.realtimeSinceStartup;
        }

        // Setting DoRefresh from outside recomputes the rectangle once on the next frame, then
        // clears the flag.
        if (DoRefresh)
        {
            DoRefresh = false;
            rectCalculated = CalculateProporcional(rectApparent);
        }
    }

    void OnGUI()
    {
        if (isVisibleNow)
        {
            GUI.DrawTexture(rectCalculated, texture, scaleMode);
        }
    }
}
