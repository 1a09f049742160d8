/*
 * Race objective decided by which of two objects enters the trigger first. Entry by who completes
 * it, entry by beforeWho marks it failed, and once either has happened every later entry is
 * ignored. BeforeStart throws if either reference is unset.
 */
using System;
using UnityEngine;

public class ObjectiveRace : ObjectiveGeneric
{
    public GameObject who;

    public GameObject beforeWho;

    public override void BeforeStart()
    {
        if (this.who == null)
        {
            throw new UnityException("Definir o [WHO] no ObjectiveRace");
        }
        if (this.beforeWho == null)
        {
            throw new UnityException("Definir o [BeforeWHO] no ObjectiveRace");
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // objectiveInfo must be loaded, and failed plus completedThisTime make the first arrival
        // final.
        if (this.objectiveInfo != null && !this.completedThisTime && !this.failed)
        {
            if (other.gameObject.Equals(this.who))
            {
                base.OnComplete();
            }
            else if (other.gameObject.Equals(this.beforeWho))
            {
                this.failed = true;
            }
        }
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
    }
}
