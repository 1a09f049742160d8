/*
 * Maps the distance between two objects onto this object's local position and scale. It
 * interpolates from the Min values at minDistance to the Max values at maxDistance. It also runs
 * in the editor, where the transform only changes when applyOnEditor is set, though the distance
 * and factor fields still update for inspection.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UpdateScaleByDistance : MonoBehaviour {

    public bool saveMin = false;
    public bool saveMax = false;

    [Tooltip("primeira referencia para a distancia")]
    public GameObject object1;
    [Tooltip("segunda referencia para a distancia")]
    public GameObject object2;

    public bool autoEnableInProduction = true;

    public bool saveMinDistance = false;
    public float minDistance = 0;
    public bool saveMaxDistance = false;
    public float maxDistance = 10;

    public float currentDistance = 0;
    public float currentFactor = 0;

    [Tooltip("Editor only: ative depois que tudo estiver configurado, para ver o objeto ser transformado")]
    public bool applyOnEditor = false;


    [Tooltip("Local position quando estiver na distancia minima")]
    public Vector3 positionMin = new Vector3(0, 0, 0);
    [Tooltip("Local Scale quando estiver na distancia minima")]
    public Vector3 scaleMin = new Vector3(1, 1, 1);
    [Tooltip("Local position quando estiver na distancia máxima")]
    public Vector3 positionMax = new Vector3(0, 0, 0);
    [Tooltip("Local Scale quando estiver na distancia máxima")]
    public Vector3 scaleMax = new Vector3(1, 1, 1);

    void Awake() {
        // Awake runs even for a disabled script, so this turns back on a component that was left
        // disabled in the scene.
        if (autoEnableInProduction)
            this.enabled = true;
    }

    void OnEnable() {
        if (null == object1) {
            // The component is disabled before the throw so Update never runs with a missing
            // reference.
            this.enabled = false;
            throw new UnityException("[UpdateScaleByDistance] setar o object1");
        }

        if (null == object2) {
            this.enabled = false;
            throw new UnityException("[UpdateScaleByDistance] setar o object2");
        }
    }

    void Update() {
        currentDistance = (object1.transform.position - object2.transform.position).magnitude;

        // InverseLerp clamps to 0..1. Example: with min 0, max 10 and a distance of 2.5, the
        // factor is 0.25; any distance beyond 10 gives 1, and any below 0 gives 0.
        currentFactor = Mathf.InverseLerp(minDistance, maxDistance, currentDistance);

        // Outside play mode isPlaying is false, so the editor preview only moves the object when
        // applyOnEditor is on.
        if (!Application.isPlaying && !applyOnEditor)
            return;

        // Position and scale share one factor, so both reach their Max values together at
        // maxDistance.
        this.gameObject.transform.localPosition = Vector3.Lerp(positionMin, positionMax, currentFactor);
        this.gameObject.transform.localScale = Vector3.Lerp(scaleMin, scaleMax, currentFactor);
    }

}
