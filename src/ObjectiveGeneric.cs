/*
 * Base behaviour for level objectives. Each subclass detects its own success condition and calls
 * OnComplete, which marks the shared ObjectiveInfo as completed, sets the star index, runs the
 * configured completion actions once and raises both the instance OnStatusChanged event and the
 * global objective events. Awake subscribes to the global start-play and finish-level events and
 * OnDestroy removes them, so subclasses that override either must call the base. The objectiveInfo
 * setter has to run before OnComplete has any effect, since OnComplete returns early while the
 * info is null.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectiveGeneric : MonoBehaviour
{
    protected ObjectiveStatus _currentStatus = new ObjectiveStatus();

    public bool finishLevelOnComplete;

    private int _objectiveID;

    public Rect helperItemLocalPosition = new Rect();

    public bool NewToPlayer;

    public Sprite texturePending;

    public Sprite textureDone;

    public Sprite textureHelper;

    public Sprite textureHelperItem;

    public float completeTime;

    public bool completedThisTime;

    [Tooltip("Ações customizadas executadas quando o objetivo é completado\nUsar para efeitos visuais e sonoros")]
    public List<ActionGeneric> onCompleteActions = new List<ActionGeneric>();

    private ObjectiveInfo _objectiveInfo;

    protected bool failed;

    public event OnStatusChangedEventHandler OnStatusChanged;

    public abstract void BeforeStart();

    protected abstract void OnFinishLevel(float levelFinishTime);

    /// <summary>
    /// Local listeners are notified first, then the global GameEvents channel; the global call
    /// happens even when no local handler is attached.
    /// </summary>
    protected void Trigger_OnStatusChanged()
    {
        if (this.OnStatusChanged != null)
        {
            this.OnStatusChanged();
        }
        GameEvents.instance.Trigger_OnObjectiveStatusChanged(this);
    }

    public int ObjectiveID
    {
        get { return _objectiveID; }
        set { }
    }

    public bool IsMainObjective
    {
        // The objective whose ID is 0 counts as the main one; the ID is only assigned through
        // SetObjectiveID.
        get { return _objectiveID == 0; }
    }

    public void SetObjectiveID(int id)
    {
        _objectiveID = id;
    }

    public ObjectiveInfo objectiveInfo
    {
        set
        {
            this._objectiveInfo = value;

            // Loading info that is already completed sets star index 1 at once, so an objective
            // finished in an earlier session shows as done before it is reached again.
            if (this._objectiveInfo != null && this._objectiveInfo.completed)
            {
                this.CurrentStatus.completedIdxStar = 1;
            }
        }
        get { return this._objectiveInfo; }
    }

    public ObjectiveStatus CurrentStatus
    {
        get { return _currentStatus; }
    }

    public virtual void OnAfterLoadObjectiveInfo()
    {

    }

    protected virtual void Awake()
    {
        GameEvents.instance.OnStartPlay += OnStartPlay;
        GameEvents.instance.OnFinishLevel += OnFinishLevel;
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnDestroy()
    {
        GameEvents.instance.OnStartPlay -= OnStartPlay;
        GameEvents.instance.OnFinishLevel -= OnFinishLevel;
    }

    protected virtual void OnStartPlay()
    {
    }

    public delegate void OnStatusChangedEventHandler();

    public Texture2D getCurrentTexture()
    {
        return getCurrentSprite().texture;
    }

    public Sprite getCurrentSprite()
    {
        // The choice follows the persisted completed flag, not completedThisTime, so an objective
        // finished earlier still shows textureDone; objectiveInfo must be set.
        if (objectiveInfo.completed)
        {
            return textureDone;
        }
        else
        {
            return texturePending;
        }
    }

    protected virtual void ExecuteOnCompleteCustomActions()
    {
        foreach (ActionGeneric a in this.onCompleteActions)
        {
            if (null != a)
            {
                a.Execute();
            }
        }
    }

    protected virtual void OnComplete()
    {
        if (this.objectiveInfo == null) { return; }

        this.CurrentStatus.completedIdxStar = 1;
        this.objectiveInfo.completed = true;

        // completedThisTime guards the side effects: a second call in the same session sets the
        // flags again but does not rerun the actions or events.
        if (!this.completedThisTime)
        {
            this.completedThisTime = true;
            ExecuteOnCompleteCustomActions();
            Trigger_OnStatusChanged();
            GameEvents.instance.Trigger_OnObjectiveCompleted(this);
        }
    }

    /// <summary>
    /// Counts the objectives whose info is completed; every entry and its objectiveInfo must be
    /// non-null. Example: completed flags true, false and true give 2.
    /// </summary>
    public static int GetCompletedCount(List<ObjectiveGeneric> objectiveList)
    {
        int count = 0;
        using (List<ObjectiveGeneric>.Enumerator enumerator = objectiveList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ObjectiveGeneric current = enumerator.Current;
                if (current.objectiveInfo.completed)
                {
                    count++;
                }
            }
        }
        return count;
    }
}
