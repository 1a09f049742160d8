/*
 * Collection objective. TakeManyItem components report pickups through OnItemFound, and the
 * objective completes once the count of distinct item numbers reaches quantityDesired.
 * OnAfterLoadObjectiveInfo seeds the found set from the persisted FindableItems, disables the
 * matching scene items and publishes the count and target in the status for display. Each new item
 * is also appended to the persisted list and triggers a temporary score save through the level
 * controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveTakeMany : ObjectiveGeneric
{
    [HideInInspector]
    public Pilot pilot;

    [Tooltip("Grupo de Items")]
    public int groupID = 1;

    [Tooltip("Quantos itens o jogador precisa pegar para completar o objetivo")]
    public int quantityDesired = 10;

    [Tooltip("Items relacionados a este objetivo.\nSetados na edição pelo bevavior auxiliar")]
    public List<TakeManyItem> sceneItems = new List<TakeManyItem>();

    /// <summary>
    /// Holds the distinct item numbers found, including those loaded from earlier sessions;
    /// duplicates are ignored.
    /// </summary>
    private HashSet<int> _foundItems = new HashSet<int>();

    public override void BeforeStart()
    {
    }

    public override void OnAfterLoadObjectiveInfo()
    {
        base.OnAfterLoadObjectiveInfo();

        LoadAlreadyFoundItemIds();
        DisableTheAlreadyFoundItems();

        // Example: two stored items with quantityDesired 10 show as 2 of 10.
        this.CurrentStatus.numericValueConquered = this._foundItems.Count;
        this.CurrentStatus.numericValueTarget = this.quantityDesired;
        this.CurrentStatus.hasNumericInfo = true;
    }

    private void LoadAlreadyFoundItemIds()
    {
        foreach (FindableItem fi in this.objectiveInfo.FindableItems)
        {
            if (!this._foundItems.Contains(fi.id))
            {
                this._foundItems.Add(fi.id);
            }
        }
    }

    private void DisableTheAlreadyFoundItems()
    {
        foreach (TakeManyItem tmi in this.sceneItems)
        {
            if (this._foundItems.Contains(tmi.itemNumber))
            {
                tmi.SetDisableState();
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
    }

    public void OnItemFound(int itemNumber)
    {
        // A repeated report of the same item number changes nothing, so the count grows at most
        // once per item.
        if (!this._foundItems.Contains(itemNumber))
        {
            this._foundItems.Add(itemNumber);
            this.objectiveInfo.FindableItems.Add(new FindableItem { id = itemNumber });
            this.CurrentStatus.numericValueConquered = this._foundItems.Count;
            Trigger_OnStatusChanged();

            SaveScoreTemp();

            // Uses >=, so loaded items count toward the target. Example: 9 loaded items plus one
            // new item with a target of 10 completes the objective.
            if (this._foundItems.Count >= this.quantityDesired)
            {
                OnComplete();
            }
        }
    }

    private void SaveScoreTemp()
    {
        GameFlags.LevelController.SaveScoreTempBeforeFinishLevel();
    }
}
