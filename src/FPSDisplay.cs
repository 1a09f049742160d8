/*
 * Shows the current frame rate, plus the lowest and highest rates seen in the current window, as a
 * GUI label. Only the first instance is kept, and it survives scene loads. The label rectangle is
 * rescaled through the base class each time the component is enabled.
 */
using UnityEngine;

public class FPSDisplay : GUI_BASE {
    
    public Rect labelRect = new Rect(100,100,200,50);

    Rect finalRect;

    public GUIStyle textStyle;


    float deltaTime;
    float fps;
    float msec;
    float fpsMin = float.MaxValue;
    float fpsMax = 0;

    public float refreshTime = 10;
    float lastTime;

    string text = string.Empty;

    /// <summary>
    /// The flag is static and never cleared, so every instance created after the first destroys its
    /// own game object.
    /// </summary>
    static bool firstInstance = false;
    
    void Awake() {
        // singleton

        if (!firstInstance) {
            firstInstance = true;
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(this.gameObject);
        }
    }

	void OnEnable(){
        CalculateRectangles();
	}

    protected override void CalculateRectangles()
    {
        finalRect = CalculateProporcional(labelRect);
    }


	void Update () {
        // The min/max window restarts every refreshTime seconds. Because lastTime starts at 0, the
        // first reset comes refreshTime seconds after startup.
        if (Time.realtimeSinceStartup - lastTime > refreshTime){
            lastTime = Time.realtimeSinceStartup;
            fpsMin = float.MaxValue;
            fpsMax = 0;
        }

        if (Time.deltaTime > 0)
        {
            // Example: a deltaTime of 0.02 gives 50 fps. The "0." format rounds to a whole number.
            fps = 1f / Time.deltaTime;
            fpsMin = Mathf.Min(fpsMin, fps);
            fpsMax = Mathf.Max(fpsMax, fps);
            text = string.Format("{0:0.} fps   [{1:0.}-{2:0.}]", fps, fpsMin, fpsMax);
        }
        else { 
            // The format has no {0}, so only the stored min and max are shown while deltaTime is
            // zero.
            text = string.Format("(deltaTime=0)[{1:0.}-{2:0.}]", fps, fpsMin, fpsMax);

        }


	}

    void OnGUI() {
        GUI.Label(finalRect, text, textStyle);
    }
}
