/*
 * Story screen overlay that draws a skip button after a delay; pressing it loads the scene chosen
 * by SceneManager, or posScene otherwise. The delay is the shorter waitToShow_Min when GameData
 * records the current scene as already loaded, and waitToShow_Max otherwise, measured in real time
 * from Start. Start also throws if textureSkip is unset and turns on key processing in the Windows
 * editor and player.
 */
using UnityEngine;

public class StoryMenu : GUI_BASE
{
    public GUIStyle buttonsStyle = new GUIStyle();

    public Rect buttonSizeApparent_Skip;

    private Rect buttonSizeFixed_Skip;

    public Texture2D textureSkip;

    public string posScene = "Chapter1";

    public float waitToShow_Max = 2.0f;
    public float waitToShow_Min = 1.0f;

    private float waitToShow = 2.0f;
    private float startTime;

    private bool processKeys;

    private void PreValidade()
    {
        if (null == this.textureSkip)
        {
            throw new UnityException("No script [StoryMenu] defina o [textureSkip]");
        }
    }

    protected override void Start()
    {
        base.Start();

        this.PreValidade();

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer)
        {
            this.processKeys = true;
        }

        if (GameData.sceneLoaded.Has(Application.loadedLevelName))
        {
            this.waitToShow = waitToShow_Min;
        }
        else
        {
            this.waitToShow = waitToShow_Max;
        }

        this.startTime = Time.realtimeSinceStartup;
    }

    protected override void CalculateRectangles()
    {
        // Converts the design-space button rect to screen space through the base class.
        this.buttonSizeFixed_Skip = this.CalculateProporcional(this.buttonSizeApparent_Skip);
    }

    void Update()
    {
        this.ProcessKeys();
    }

    public void ProcessKeys()
    {
        if (this.processKeys)
        {
        }
    }

    private void OnGUI()
    {
        // Example: with waitToShow 2, the button appears once more than 2 real seconds have passed
        // since Start.
        if (Time.realtimeSinceStartup - this.startTime > waitToShow)
        {
            if (GUI.Button(this.buttonSizeFixed_Skip, this.textureSkip, this.buttonsStyle))
            {
                this.OnSkip();
                return;
            }
        }
    }

    public void OnSkip()
    {
        // posScene is used only when LoadPosScene returns false.
        if (!SceneManager.LoadPosScene())
        {
            SceneManager.LoadScene(this.posScene);
        }
    }
}
