using System;
using UnityEngine;

/// <summary>
/// Pushes every body in the trigger area away from this object, with force and random torque scaled
/// down with distance.
/// </summary>
public class ImpulseAreaAction : ActionWithObjectsInArea
{
    public float applyForceMin;

    public float applyForceMax = 1000f;

    public float applyTorqueMin = -1000f;

    public float applyTorqueMax = 1000f;

    public float maxDistance = 10f;

    [Tooltip("Marque para a explosão também afetar o proprio corpo do explosivo\nUtil se ele for mantido na cena apos a explosao")]
    public bool impulseMainBodyToo;

    public Vector2 mainBodyLocalDirectionMin = new Vector2();

    public Vector2 mainBodyLocalDirectionMax = new Vector2();

    public float mainBodyForceFactor = .9f;

    private float distance;

    private float distanceFactor;

    private float applyForce;

    private float applyTorque;

    private Vector2 bodyRelativePosition;

    public override void Execute()
    {
        
        foreach (var body in inAreaBodies)
        {
            ImpulseThis(body);
        }

        if (impulseMainBodyToo)
        {
            Rigidbody2D mainBody = gameObject.GetComponent<Rigidbody2D>();
            if (null != mainBody)
            {
                // Both directions are normalized in place on every Execute. A zero vector stays
                // zero.
                mainBodyLocalDirectionMin.Normalize();
                mainBodyLocalDirectionMax.Normalize();
                
                Vector2 resultMain = MyMath.Random(mainBodyLocalDirectionMin, mainBodyLocalDirectionMax);
                Vector2 worldDirection = gameObject.transform.TransformDirection(resultMain);
                // The own-body push uses applyForceMax scaled by mainBodyForceFactor. With 1000
                // and 0.9 the force is 900.
                Vector2 forceFinal = (worldDirection * applyForceMax) * mainBodyForceFactor;
                mainBody.AddForce(forceFinal);
            }
        }
        
    }

    void ImpulseThis(Rigidbody2D body)
    {
        //Vetor saindo da posição central da explosão até o corpo
        bodyRelativePosition = body.gameObject.transform.position - gameObject.transform.position;


        //Distancia entre os dois corpos
        distance = bodyRelativePosition.magnitude;


        //Quanto mais longe, mais proximo do ZERO ficará o result. 
        distanceFactor = Math.Abs(Mathf.InverseLerp(0, maxDistance, distance) - 1);

        //O calculo, é para que quanto mais longe, menos impulso e mais proximo ao centro mais impulso...
        applyForce = Mathf.Lerp(applyForceMin, applyForceMax, distanceFactor);

        //Crio um novo valor para o torque não ficar maluco, quanto mais longe, mais proximo a ZERO ficará o torque.
        //O torque tem um valor mais randomico que sera multiplicado com a distanceFactor
        applyTorque = Mathf.Lerp(0, UnityEngine.Random.Range(applyTorqueMin, applyTorqueMax), distanceFactor);


        //aplico as forcas no body
        body.AddForce(bodyRelativePosition.normalized * applyForce);
        // Torque is picked at random between the min and max, then scaled by distanceFactor, so
        // bodies far away barely spin.
        body.AddTorque(applyTorque);
    }
}
