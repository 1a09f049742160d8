/*
 * Pulses the object's scale between two sizes, each its scale at initialization multiplied per
 * axis by minScaleFactor or maxScaleFactor. InitializeFactors snaps to the minimum and starts the
 * clock. It runs from Start, or from every OnEnable when recalcOnEnable is set, so later
 * activations rebase on the scale the object has then. Update interpolates over cycleMaxTime
 * seconds of real time, then reverses, and pauses while onlyVisible is set but not visible.
 */
using UnityEngine;

public class ChangeScaleEffect : MonoBehaviour {

    public Vector3 minScaleFactor;
    public Vector3 maxScaleFactor;
    public float cycleMaxTime = 1f;

    private Vector3 minScale;
    private Vector3 maxScale;
    private Vector3 currentScale;
    /// <summary>
    /// Starts false, so the first cycle runs from minScale to maxScale.
    /// </summary>
    private bool flagIsGrowing = false;
    private float cycleStart = 0;
    private float cycleTime = 0;

    public bool recalcOnEnable = false;
    public Renderer onlyVisible = null;

	// Use this for initialization
    private void InitializeFactors()
    {
        // Example: scale (2,2,1) with minScaleFactor (0.5,0.5,1) gives minScale (1,1,1).
        this.minScale = new Vector3(this.transform.localScale.x * this.minScaleFactor.x, this.transform.localScale.y * this.minScaleFactor.y, this.transform.localScale.z * this.minScaleFactor.z);
        this.maxScale = new Vector3(this.transform.localScale.x * this.maxScaleFactor.x, this.transform.localScale.y * this.maxScaleFactor.y, this.transform.localScale.z * this.maxScaleFactor.z);
        this.currentScale = this.minScale;
        this.transform.localScale = currentScale;
        this.cycleStart = Time.realtimeSinceStartup;
    }

	void Start () {
        // With recalcOnEnable, OnEnable has already initialized them on this first activation.
        if (!this.recalcOnEnable)
            this.InitializeFactors();
	}

    void OnEnable()
    {
        if (this.recalcOnEnable)
        {
            this.InitializeFactors();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(null == this.onlyVisible || this.onlyVisible.isVisible){

            this.cycleTime = Time.realtimeSinceStartup - this.cycleStart;
            // The frame that ends a cycle only resets the clock and reverses; no scale is written
            // on it.
            if (cycleTime >= this.cycleMaxTime)
            {
                cycleStart = Time.realtimeSinceStartup;
                this.flagIsGrowing = !this.flagIsGrowing;
            }
            else
            {
                if (this.flagIsGrowing)
                {
                    this.currentScale = Vector3.Lerp(this.maxScale, this.minScale, cycleTime / this.cycleMaxTime);
                }
                else
                {
                    this.currentScale = Vector3.Lerp(this.minScale, this.maxScale, cycleTime / this.cycleMaxTime);
                }

                this.transform.localScale = this.currentScale;
            }
        }
	}
}
