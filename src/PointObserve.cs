using UnityEngine;

/// <summary>
/// A camera observation point in the tutorial. It stores where the camera should look and for how
/// long.
/// </summary>
public class PointObserve : MonoBehaviour 
{
    /// <summary>
    /// A ordem dos pontos no tutorial.
    /// </summary>
    public int orderNumber = 0;

    /// <summary>
    /// O processo de zoom deve ser executado imediatamente sem irregularidades
    /// </summary>
    public bool showImmediately = false;

    /// <summary>
    /// Player 1 por enquanto, mas futuramente quando optar por multi player em modo tutorial
    /// podemos escolher o player 2.
    /// </summary>
    public PlayerNumber player = PlayerNumber.Player1;

    /// <summary>
    /// o zoom vai j'a direto para esse nivel de posicao no eixo Z
    /// salvo, se for maior que o maximo, entao vai para o maximo.
    /// </summary>
    public float positionZ_Desired = -20.0f;

    /// <summary>
    /// O tempo (em segudo) de transacao da inicio at'e fim observando esse ponto.
    /// tempo que ir'a gastar para mostrar esse local
    /// </summary>
    public float zoomTime = 2.0f;

    /// <summary>
    /// Tempo que ir'a obsevar esse ponto
    /// apos falar o que tinha, segue para o proximo.
    /// </summary>
    public float observeTime = 2.0f;

    /// <summary>
    /// Distancia minima em relacao a posicao desse ponto, para ser considerado como estando
    /// observando.
    /// </summary>
    public float minDistanceObserving = 3.0f;

    /// <summary>
    /// Durante a transacao, eh o maximo que pode usar para atigir essa camera,
    /// depois eh usado um valor de aproximacao dentro da velocidade de aproximacao
    /// normal [approachVelocity] defina na clase CameraScrolling.
    /// </summary>
    public float approachVelocityMax = 10.0f;

    /// <summary>
    /// Durante a transacao, eh o maximo que pode usar para atigir essa camera,
    /// depois eh usado um valor de aproximacao dentro da velocidade de aproximacao
    /// normal [approachVelocity] defina na clase CameraScrolling.
    /// </summary>
    public float approachVelocityMin = 0.05f;

    /// <summary>
    /// Em relacao a magitude da velocidade, aproximando da camera, se a magitude for menor que
    /// esse valor, então tende a diminuir a velocidade de forma quadr'atica
    /// Vx2 = (Vx1 / approachVelocityRatio)^2
    /// </summary>
    public float reduceVelocityInDistance = 2.0f;

    /// <summary>
    /// Use isso para apontar o local dinamicamente.
    /// </summary>
    [HideInInspector]
    public Vector3 pointToObserver;


	// Use this for initialization
	void Start() 
    {
        /// MOCK de SpriteRenderer
        if (null != gameObject.GetComponent<Renderer>())
        {
            // The renderer only marks the point in the editor and is hidden at run time.
            this.gameObject.GetComponent<Renderer>().enabled = false;
        }

        // Clamps the desired depth to the camera limit. For example, with a maximum of -10, a
        // desired -5 becomes -10, while -20 is kept.
        if (positionZ_Desired > GameRules.CameraRules.PosizionZ_Max)
        {
            positionZ_Desired = GameRules.CameraRules.PosizionZ_Max;
        }
        // Uses the object's X and Y as they are in Start; later movement of the object does not
        // update this vector.
        pointToObserver = new Vector3(
            gameObject.transform.position.x, 
            gameObject.transform.position.y,
            positionZ_Desired);
	}

    /// <summary>
    /// Gives the X/Y of the current transform, which can differ from pointToObserver if the object
    /// has moved since Start.
    /// </summary>
    public Vector2 getPosition2D()
    {
        return new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
    }


}
