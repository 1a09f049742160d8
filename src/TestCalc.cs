using UnityEngine;

/// <summary>
/// Debug helper that shows Lerp, LerpUnclamped and MoveTowards results between this object and a
/// target.
/// </summary>
[ExecuteInEditMode]
public class TestCalc : MonoBehaviour {

    public GameObject alvo;

    public Vector3 distance;

    public Vector3 direction;

    [Range(0, 1)]
    public float lerpFactor;

    public Vector3 lerpResult;

    public GameObject showLerpPos;

    public Vector3 lerpUnclampedResult;

    public GameObject showLerpUnclampedPos;

    public GameObject showTowards;

    public float towardsMaxDistance = 2f;

    public GameObject alvo2;

    public Vector3 direction2;

    public Vector3 diffDirections;

    public float diffDirectionsMagnitude;

    // Update is called once per frame
    void Update () {

        // Nothing is computed until the target and all three marker objects are assigned.
        if (alvo != null && null != showLerpPos && null != showLerpUnclampedPos && null != showTowards)
        {

            //Distancia entre o three e alvo
            distance = alvo.transform.position - transform.position;

            
            //Direcao normalizada do three para o alvo
            direction = distance.normalized;


            //LERP mostra um ponto percorrendo em % dos dois pontos que voce informar
            //o eixo Z tambem eh alterado
            lerpResult = Vector3.Lerp(transform.position, alvo.transform.position, lerpFactor);
            // lerpFactor 0.5 places the marker halfway, for example (0,0,0) to (4,2,0) gives
            // (2,1,0).
            showLerpPos.transform.position = lerpResult;

            //Igual LERP, mas sem limitar o fator entre 0 e 1
            lerpUnclampedResult = Vector3.LerpUnclamped(transform.position, alvo.transform.position, lerpFactor);

            // Moves at most towardsMaxDistance toward the target and never passes it. A 2-unit
            // step toward a target 5 units away stops 2 units out.
            showTowards.transform.position = Vector3.MoveTowards(transform.position, alvo.transform.position, towardsMaxDistance);


            if(alvo2 != null)
            {
                //Outra direcao para nao ter direcoes iguais
                direction2 = (alvo2.transform.position - transform.position).normalized;

                //A subtração das duas irá criar uma direcao com a diferença entre eles.
                diffDirections = Vector3.ClampMagnitude(direction - direction2, 1);

                // For two unit directions the raw difference can reach length 2, so the clamp caps
                // it at 1.
                diffDirectionsMagnitude = diffDirections.magnitude;

            }


        }
	}

    /// <summary>
    /// The object destroys itself as soon as it awakes, so Update never runs in play mode.
    /// </summary>
    void Awake()
    {
        //Usado para teste instantaneo de certos componentes.
        Destroy(gameObject);
    }


}
