/*
 * Each frame, measures who's 2D distance from startPosition. It raises a global first-movements
 * event once that distance exceeds firstMovements, and an object-moves event once it exceeds
 * notifyAterMove. With onceTime set, the component destroys itself after the object-moves event;
 * otherwise that event repeats every frame while the object stays beyond the distance.
 * SetMonitoring chooses the object and takes its current position as the start.
 */
using UnityEngine;

public class WhenObjectMovesNotifier : MonoBehaviour
{
    public GameObject who;

    public Vector3 startPosition;

    public float firstMovements = 0.5f;
    public float notifyAterMove = 2.5f;

    public bool onceTime = true;

    private bool firstMovementsDetected;

    public float currentDistance;

    void Update()
    {
        if (null != who)
        {
            Vector2 distance = new Vector2(who.gameObject.transform.position.x - startPosition.x, who.gameObject.transform.position.y - startPosition.y);
            currentDistance = distance.magnitude;

            if (!this.firstMovementsDetected && currentDistance > this.firstMovements)
            {
                this.firstMovementsDetected = true;
                GameEvents.instance.Trigger_OnFirstMovements();
            }

            if (currentDistance > this.notifyAterMove)
            {
                GameEvents.instance.Trigger_OnObjectMoves(who);

                if (onceTime) { Destroy(this); }
            }
        }
    }

    public void SetMonitoring(GameObject pWho)
    {
        this.who = pWho;
        this.startPosition = this.who.transform.position;
    }
}
