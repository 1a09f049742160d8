/*
 * Variant of the time objective that runs its own chronometer. Counting starts only after
 * whoStartCounter, which defaults to who, has moved more than startAfterMove from its position at
 * Start. The objective completes when who enters this object's 2D trigger with the elapsed time
 * still within timeLimit. Once started, the chronometer runs only at normal time scale and pauses
 * otherwise, and exceeding the limit stops it and marks the objective expired. The clock GUI is
 * refreshed every frame, and sprite setup and screen scaling follow the same rules as
 * ObjectiveTime.
 */
using System;
using UnityEngine;

public class ObjectiveTime_backup : ObjectiveGeneric
{
    public GameObject who;

    public GameObject whoStartCounter;

    public float startAfterMove = 1.0f;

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

    private Vector2 whoPositionInit;

    /// <summary>
    /// This chronometer is owned by this component and advanced only by its own Update.
    /// </summary>
    private Chronometer chronometer = new Chronometer();

    private string timeLeftShow = string.Empty;

    private bool objectiveStarted;

    /// <summary>
    /// objectiveFinished and objectiveExpired are final: once either is set, the counter is never
    /// started or resumed again.
    /// </summary>
    private bool objectiveFinished;

    private bool objectiveExpired;

    public override void BeforeStart()
    {
        this.SetupImages();
    }

    private void SetupImages()
    {
        Sprite image = null;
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

        float wRatio = (float)Screen.height / this.screenApparentHeight;
        float hRatio = (float)Screen.width / this.screenApparentWidth;

        this.textFixedHeight = wRatio * this.textApparentHeight;
        this.textFixedWidth = hRatio * this.textApparentWidth;

        this.fixedMarginVertical = this.marginApparent * wRatio;
        this.fixedMarginHorizontal = this.marginApparent * hRatio;

        this.CheckObjectsInitialPosition();
    }

    /// <summary>
    /// Only x and y of the start object are recorded, since movement is measured in 2D; if who is
    /// unset, nothing is recorded.
    /// </summary>
    public void CheckObjectsInitialPosition()
    {
        if (null != this.who)
        {
            if (this.whoStartCounter == null)
            {
                this.whoStartCounter = this.who;
            }

            Vector3 position = this.whoStartCounter.gameObject.transform.position;
            this.whoPositionInit = new Vector2(position.x, position.y);
        }
    }

    private void Update()
    {
        // The chronometer is updated every frame, before the state checks decide whether it should
        // run, pause or stop.
        this.chronometer.Update();

        if (!this.objectiveExpired && !this.objectiveFinished)
        {
            if (this.objectiveStarted)
            {
                // Any time scale other than exactly 1, such as 0 during a pause, pauses the count.
                if (Time.timeScale == 1f)
                {
                    this.chronometer.Run();

                    if (this.chronometer.Seconds > this.timeLimit)
                    {
                        this.chronometer.Stop();
                        this.objectiveExpired = true;
                    }
                }
                else
                {
                    this.chronometer.Pause();
                }
            }
            else
            {
                // Example: with startAfterMove 1, a move from (0,0) to (0.6,0.8) has a length of
                // exactly 1.0 and does not yet start the clock; any greater distance does.
                Vector3 position = this.whoStartCounter.gameObject.transform.position;
                Vector2 moved = new Vector2(position.x - this.whoPositionInit.x, position.y - this.whoPositionInit.y);

                if (moved.magnitude > this.startAfterMove)
                {
                    this.chronometer.Run();
                    this.objectiveStarted = true;
                }
            }
        }

        RefreshClockGUI();
    }

    private void RefreshClockGUI()
    {
        // The remaining seconds are rounded with halves away from zero. Example: 20 minus 4.5
        // elapsed is 15.5, which is shown as 16.
        float timeLeftRaw = (float)System.Math.Round((this.timeLimit - this.chronometer.Seconds), MidpointRounding.AwayFromZero);

        int timeLeft = Mathf.RoundToInt(timeLeftRaw);

        if (timeLeftRaw > timeLeft)
        {
            timeLeft++;
        }

        this.clock_gui.SetTime(timeLeft);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Completion needs who itself to enter before the limit. Reaching it also stops the clock
        // and freezes the shown time, even when the info was already completed.
        if (this.objectiveInfo != null && null != this.who && other.gameObject.Equals(this.who)
            && !this.objectiveFinished && this.chronometer.Seconds <= this.timeLimit)
        {
            this.chronometer.Stop();
            this.objectiveFinished = true;

            // A previously completed objective is not completed again, so the completion actions
            // only run for a new completion.
            if (!this.objectiveInfo.completed)
            {
                OnComplete();
            }
        }
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
    }
}
