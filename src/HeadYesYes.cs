/*
 * Makes the object nod in bursts. After a random pause, measured in real time, it turns the object
 * about Z by alternating +angleYesYes and -angleYesYes steps, one step every yesyesInterval
 * seconds, until a random step count is reached. It then picks a new pause and a new count. Update
 * drives the whole cycle, and ResetInterval with CalcIntervals restarts it.
 */
using UnityEngine;

public class HeadYesYes : MonoBehaviour
{
    private bool animating = false;
    private float animatingStartTime;

    private float startTime;
    public float currentInterval = 0;
    public int currentYesYesCount = 0;
    public int animateCount = 0;
    public float angleYesYes = 5;
    public float intervalMin = 2;
    public float intervalMax = 5;
    public float yesyesInterval = 0.1f;
    public int yesyesCountMin = 4;
    public int yesyesCountMax = 8;
    private bool flagRotationDirection = false;
    private void Start()
    {
        ResetInterval();
    }

    private void ResetInterval()
    {
        animating = false;
        startTime = Time.realtimeSinceStartup;
        animateCount = 0;
        CalcIntervals();

    }

    private void CalcIntervals()
    {
        currentInterval = Random.Range(intervalMin, intervalMax);
        // The int overload of Random.Range leaves out the upper bound, so 4 and 8 give a count of
        // 4 to 7. The float overload above includes both ends.
        currentYesYesCount = Random.Range(yesyesCountMin, yesyesCountMax);

    }

    private bool TimeToYesYes()
    {
        // Uses realtimeSinceStartup, so the pause is not affected by timeScale.
        return (Time.realtimeSinceStartup - startTime > currentInterval);
    }

    private void Update()
    {
        // Se nao estiver animando vai testar se esta na hora de animar
        if (!animating)
        {
            if (TimeToYesYes())
            {
                animating = true;
                animatingStartTime = Time.realtimeSinceStartup;
            }
        }

        if (animating)
        {
            bool doAnimete = false;

            // The first step of a burst happens in the same frame the pause ends. Later steps wait
            // yesyesInterval.
            if (animateCount == 0)
            {
                doAnimete = true;

            }
            else
            {
                if (Time.realtimeSinceStartup - animatingStartTime > yesyesInterval)
                {
                    doAnimete = true;
                    animatingStartTime = Time.realtimeSinceStartup;
                }
            }

            if (doAnimete)
            {
                // With the defaults, +5 then -5 cancel each other. With an odd count such as 5,
                // the object ends tilted +5. Because the flag is not reset, the next burst starts
                // with -5 and undoes that tilt.
                float rotateDirection = angleYesYes * (flagRotationDirection ? -1 : +1);
                flagRotationDirection = !flagRotationDirection;
                this.gameObject.transform.Rotate(0, 0, rotateDirection);

                animateCount++;
                if (animateCount >= currentYesYesCount)
                {
                    ResetInterval();
                }
            }
        }
    }
}
