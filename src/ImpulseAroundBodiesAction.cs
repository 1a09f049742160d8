/*
 * On Execute, pushes each body in selectedBodies away from this object, with force and torque that
 * shrink as distance grows. It can then launch mainBody in a random direction between two local
 * directions, with random force and torque. That direction is turned into world space with the
 * transform of parentBodyConsidered when it is set, and otherwise with this object's transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImpulseAroundBodiesAction : ActionGeneric
{
    public float applyForceMax = 1000f;

    public float applyTorqueMax = 1000f;

    public float minDistance = 1f;

    public float maxDistance = 5f;

    [Tooltip("Marque para a explosão também afetar o proprio corpo do explosivo\nUtil se ele for mantido na cena apos a explosao")]
    public bool impulseMainBodyToo;

    [Tooltip("Adicione os corpos da cena que receberao impulso")]
    public List<Rigidbody2D> selectedBodies = new List<Rigidbody2D>();

    [Tooltip("Indique o corpo principal do impulsionador\ne configure abaixo a direcao na qual ele sera jogado")]
    public Rigidbody2D mainBody;

    [Tooltip("Direcao minima que o mainBody sera impulsionado")]
    public Vector2 mainBodyLocalDirectionMin = new Vector2();

    [Tooltip("Direcao máxima que o mainBody sera impulsionado")]
    public Vector2 mainBodyLocalDirectionMax = new Vector2();

    [Tooltip("Força minima que sera aplicada ao mainBody")]
    public float mainBodyForceMin = 1000f;

    [Tooltip("Força maxima que sera aplicada ao mainBody")]
    public float mainBodyForceMax = 2000f;

    public float mainBodyTorqueMin = 2000f;

    public float mainBodyTorqueMax = 2000f;

    [Tooltip("Se necessario, indique o corpo do PARENT que deve ser considerado no calculo da direção local abaixo.")]
    public GameObject parentBodyConsidered;

    private float applyForce;
    private float applyTorque;
    private Vector2 bodyRelativePosition;





    /// <summary>
    /// Stores the last world-space launch direction for mainBody so it can be inspected; it is
    /// written only when the main body is launched.
    /// </summary>
    public Vector2 worldDirection2DResult;

    public override void Execute()
    {
        
        foreach(var body in this.selectedBodies)
        {
            ImpulseThis(body);
        }


        if(impulseMainBodyToo && null != mainBody)
        {
            // Normalizing in place changes the serialized fields, and a zero vector stays zero, so
            // it gives no push.
            mainBodyLocalDirectionMin.Normalize();
            mainBodyLocalDirectionMax.Normalize();


            Vector2 result = MyMath.Random(mainBodyLocalDirectionMin, mainBodyLocalDirectionMax);

            GameObject body = parentBodyConsidered != null ? parentBodyConsidered: this.gameObject;

            Vector2 worldDirection = body.transform.TransformDirection(result);


            worldDirection2DResult = worldDirection;

            Vector2 forceFinal = (worldDirection * UnityEngine.Random.Range(mainBodyForceMin, mainBodyForceMax));

            mainBody.AddForce(forceFinal);
            mainBody.AddTorque(UnityEngine.Random.Range(mainBodyTorqueMin, mainBodyTorqueMax));

        }
        
    }

    void ImpulseThis(Rigidbody2D body)
    {
        //Vetor saindo da posição central da explosão até o corpo
        bodyRelativePosition = (Vector2)(body.gameObject.transform.position - this.gameObject.transform.position);


        // InverseLerp clamps to 0..1: a body at or within minDistance gets 0, which means full
        // force, and a body at or beyond maxDistance gets 1, which means none. With min 1 and max
        // 5, a body 3 units away gives 0.5, so the force is 500 with the defaults.
        float distanceFactor = Mathf.InverseLerp(minDistance, maxDistance, bodyRelativePosition.magnitude);


        applyForce = Mathf.Lerp(0, applyForceMax, 1f - distanceFactor);

        // The torque sign depends on which side the body is on: bodies to the left (negative x)
        // get negative torque, and the others get positive torque.
        float valueMax = applyTorqueMax * (bodyRelativePosition.x < 0 ? -1 : 1);
        applyTorque = Mathf.Lerp(0,  valueMax, 1f - distanceFactor);

        //aplico as forcas no body
        body.AddForce(bodyRelativePosition.normalized * applyForce);
        body.AddTorque(applyTorque);
    }
}
