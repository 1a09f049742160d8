/*
 * Time-limit objective. Each frame it reads the level controller's chronometer, computes the whole
 * seconds remaining from timeLimit and shows them on clock_gui until the level is finished. When
 * the finish-level event arrives, the objective completes if the last computed value was above
 * zero. BeforeStart picks the display sprites from who's CharacterHead or, failing that, its
 * SpriteRenderer, and throws only if no image was found and a slot is still empty. Start requires
 * clock_gui and scales margins and text sizes to the screen.
 */
using System;
using UnityEngine;

public class ObjectiveTime : ObjectiveGeneric
{
    public GameObject who;

    public float timeLimit = 20.0f;

    public GUI_TextClock clock_gui;

    public float screenApparentHeight = 480.0f;

    public float screenApparentWidth = 800.0f;

    public float marginApparent = 10.0f;

    public float textApparentHeight = 70f;

    public float textApparentWidth = 200f;

    private float fixedMarginVertical;

    private float fixedMarginHorizontal;

    private float textFixedHeight;

    private float textFixedWidth;

    public GUIStyle textSytle;

    private Chronometer chronometer;

    private string timeLeftShow = string.Empty;

    private int timeLeftInt = int.MaxValue;

    private bool objectiveStarted;

    public override void BeforeStart()
    {
        this.SetupImages();
    }

    private void SetupImages()
    {
        Sprite image = null;
        // who must be assigned, and its head texture is preferred over its sprite renderer.
        CharacterHead characterHead = this.who.GetComponent<CharacterHead>();
        if (null != characterHead)
        {
            image = characterHead.mainHeadTexture;
        }
        if (null == image)
        {
            SpriteRenderer spriteRenderer = who.GetComponent<SpriteRenderer>();
			if (spriteRenderer != null)
			{
				image = spriteRenderer.sprite;
			}
        }

        if (image != null)
        {
            if (this.texturePending == null)
            {
                this.texturePending = image;
            }
            if (this.textureDone == null)
            {
                this.textureDone = image;
            }
            if (this.textureHelperItem == null)
            {
                this.textureHelperItem = image;
            }
        }
        else if (this.texturePending == null || this.textureDone == null || this.textureHelperItem == null)
        {
            throw new UnityException("Falta textura no [ObjectiveFinish]");
        }
    }

    protected override void Start()
    {
        base.Start();

        if (null == this.clock_gui)
        {
            throw new UnityException("Em [ObjectiveTime] falta o [clock_gui]");
        }

        // The ratios map the design size to the real screen. Example: with the default 800 by 480,
        // a 1920 by 1080 screen gives 2.25 from the height and 2.4 from the width, so a text
        // height of 70 becomes 157.5.
        float wRatio = (float)Screen.height / this.screenApparentHeight;
        float hRatio = (float)Screen.width / this.screenApparentWidth;

        this.textFixedHeight = wRatio * this.textApparentHeight;
        this.textFixedWidth = hRatio * this.textApparentWidth;

        this.fixedMarginVertical = this.marginApparent * wRatio;
        this.fixedMarginHorizontal = this.marginApparent * hRatio;
    }

    private void Update()
    {
        if (null != GameFlags.LevelController)
        {
            // The chronometer reference is fetched every frame, so it follows whatever the level
            // controller currently holds.
            this.chronometer = GameFlags.LevelController.chronometer;
            RefreshClockGUI();
        }
    }

    private void RefreshClockGUI()
    {
        // After the level finishes, timeLeftInt keeps its last value, and OnFinishLevel then tests
        // that value.
        if (!GameFlags.levelFinished)
        {
            // The remaining time is rounded to whole seconds with halves away from zero, then
            // clamped at zero. Example: timeLimit 20 with 12.4 s elapsed gives 7.6, which rounds
            // to 8; past the limit the value stays 0.
            float timeLeftRaw = (float)System.Math.Round((this.timeLimit - this.chronometer.Seconds), MidpointRounding.AwayFromZero);

            this.timeLeftInt = Mathf.RoundToInt(Mathf.Max(timeLeftRaw, 0f));

            if (timeLeftRaw > timeLeftInt)
            {
                timeLeftInt++;
            }

            this.clock_gui.SetTime(this.timeLeftInt);
        }
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
        // Completion needs more than zero whole seconds left. timeLeftInt starts at int.MaxValue,
        // so a level that finishes before any clock update also completes.
        if (timeLeftInt > 0)
        {
            OnComplete();
        }
    }
}
