/*
 * Collectible item belonging to an ObjectiveTakeMany. It rotates in place, and on its first valid
 * trigger contact it hides itself, runs its success actions, makes the objective's pilot react and
 * reports its itemNumber to the objective. Valid contacts are a member of that pilot, an unbroken
 * part of that pilot's vehicle, or any object listed in additionalTakers. isTaken makes the pickup
 * a single event, and SetDisableState lets the objective deactivate items found in earlier
 * sessions.
 */
using UnityEngine;
using System.Collections.Generic;

public class TakeManyItem : MonoBehaviour
{
    [Tooltip("Usado na Edição, para vincular ao [ObjetivoTakeMany], ou objetivo master da fase")]
    public int groupID = 1;

    [Tooltip("Um ID para este item, dentro do objetivo da fase")]
    public int itemNumber = 1;

    public ObjectiveTakeMany masterObjective;

    public bool isTaken;

    public bool flagRotate = true;

    public Vector3 rotateAxis = new Vector3(0f, 1f, 0f);

    public float rotateAnglePerSecond = 180f;

    public List<GameObject> additionalTakers = new List<GameObject>();

    /// <summary>
    /// Built once in Awake from additionalTakers, skipping nulls and duplicates, so later changes
    /// to the list are not seen.
    /// </summary>
    private HashSet<GameObject> _additionalTakersHash = new HashSet<GameObject>();

    [Tooltip("Ações que serão executadas quando o jogador pegar o item")]
    public List<ActionGeneric> onSuccessActions = new List<ActionGeneric>();

    private void Awake()
    {
        foreach (GameObject go in additionalTakers)
        {
            if (null != go && !_additionalTakersHash.Contains(go))
            {
                _additionalTakersHash.Add(go);
            }
        }
    }
	
	void Update()
    {
	    if (this.flagRotate)
        {
			this.gameObject.transform.Rotate(this.rotateAxis, Time.deltaTime * this.rotateAnglePerSecond);
        }
	}

    public void SetDisableState()
    {
        this.gameObject.SetActive(false);
        this.TurnInvisible();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // No pickup is possible until masterObjective has a pilot, and masterObjective itself must
        // be set.
        if (!this.isTaken && null != this.masterObjective.pilot)
        {
            switch (other.gameObject.tag)
            {
                case "PilotMember":

                    // A tagged member of another pilot falls through to the additional-takers
                    // check.
                    if (this.masterObjective.pilot.IsMyMember(other.gameObject))
                    {
                        OnItemTaked(this.masterObjective.pilot);
                        return;
                    }

                    break;

                case "Vehicle":

                    BreakableBase breakablePart = other.gameObject.GetComponent<BreakableBase>();
                    // A broken vehicle part cannot collect items.
                    if (null != breakablePart && breakablePart.IsBroken) { return; }

                    if (null != this.masterObjective.pilot.vehicle)
                    {
                        VehiclePart vehiclePart = other.gameObject.GetComponent<VehiclePart>();

                        if (null != vehiclePart && vehiclePart.vehicle == this.masterObjective.pilot.vehicle)
                        {
                            OnItemTaked(this.masterObjective.pilot);
                            return;
                        }
                    }

                    break;
            }

            // Listed objects always credit the objective's pilot, whoever they belong to.
            if (this._additionalTakersHash.Count > 0 && _additionalTakersHash.Contains(other.gameObject))
            {
                OnItemTaked(this.masterObjective.pilot);
            }
        }
    }

    private void OnItemTaked(Pilot whoTaked)
    {
        // Set first, so later trigger contacts see the item as already taken.
        this.isTaken = true;

        whoTaked.HappyAction();
        this.TurnInvisible();
        OnSuccessActions();

        if (null != this.masterObjective)
        {
            this.masterObjective.OnItemFound(this.itemNumber);
        }
    }

    private void TurnInvisible()
    {
        Renderer rend = this.gameObject.GetComponent<Renderer>();
        if (null != rend)
        {
            rend.enabled = false;
        }
    }

    /// <summary>
    /// Every entry must be assigned, and the entries run in list order.
    /// </summary>
    protected void OnSuccessActions()
    {
        foreach (ActionGeneric action in this.onSuccessActions)
        {
            action.Execute();
        }
    }
}
