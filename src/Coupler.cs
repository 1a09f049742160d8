using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Shared base for both ends of a connection: holds the plug settings, the joints this end created,
/// and the objects toggled on couple and decouple.
/// </summary>
public abstract class Coupler : MonoBehaviourPhysic2D
{
    private Vehicle vehicleOwner;
    public enum Side
    {
        /// <summary>
        /// Values are spaced by ten; only the names are compared in the shown code.
        /// </summary>
        NotSet = 00, Top = 10, Bottom = 20, Right = 30, Left = 40
    }
    public Side bodySide;
    public AudioSource plugEffect;
    public CouplerPlugType PlugType = CouplerPlugType.Plug1;
    /// <summary>
    /// Largest relative speed between the two bodies at which a coupling is still allowed.
    /// </summary>
    public float maxVelocityCoupling = 2f;
    /// <summary>
    /// Local point on this body where the hinge attaches; it also centres the male's sensor circle.
    /// </summary>
    public Vector2 pointCoupling = new Vector2(0f,0f);
    public List<Behaviour> onCouplingEnable = new List<Behaviour>();
    public List<Behaviour> onCouplingDisable = new List<Behaviour>();
    public List<GameObject> onCouplingEnableObj = new List<GameObject>();
    public List<GameObject> onCouplingDisableObj = new List<GameObject>();
    public List<Collider2D> ouCouplingEnableColliders = new List<Collider2D>();
    public List<Collider2D> ouCouplingDisableColliders = new List<Collider2D> ();

    public bool beginKinematic = false;

    public delegate void OnAfterCouplingEventHandler(Coupler thisCoupler);
    public delegate void OnAfterDecouplingEventHandler(Coupler thisCoupler);
    public event OnAfterCouplingEventHandler OnAfterCoupling;
    public event OnAfterDecouplingEventHandler OnAfterDecoupling;

    /// <summary>
    /// Only joints made through CreateJoint land here, so Decouple destroys exactly those.
    /// </summary>
    protected List<HingeJoint2D> jointsCreated = new List<HingeJoint2D>();

    protected override void Awake ()
    {
        base.Awake();
    }


    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    protected virtual void Start(){
        if(beginKinematic && body2D != null){
            this.body2D.isKinematic = true;
        }
    }

    public abstract Coupler PlugedIn
    {
        get;
    }

    public abstract void Decouple();

    /// <summary>
    /// É possivel usar as variaveis publicas para simplificar a criação de listas de GameObjects e Scripts que
    /// podem ser ative/desativados somente quando há um elemento conectado.
    /// Assim podemos colocar um script em cada elemento que deve ser ativado/desativado e gerenciar os elementos
    /// de controle para ativação/desativação diretamente no Unity Editor.
    /// A lista de Coupler não é utilizada pois pode ser issolar.  Neste caso é possivel usar a lista 
    /// "onCouplingEnableObj"
    /// </summary>
    /// <param name="isCoupling"></param>
    private void OnCouplingEnableObjects(bool isCoupling){
        foreach(Behaviour b in this.onCouplingDisable){
            b.enabled = !isCoupling;
        }
        foreach(Behaviour b in this.onCouplingEnable){
            b.enabled = isCoupling;
        }
        foreach(GameObject g in this.onCouplingDisableObj){
            g.SetActive(!isCoupling);
        }
        foreach(GameObject g in this.onCouplingEnableObj){
            g.SetActive(isCoupling);
        }
        foreach(Collider2D c in this.ouCouplingEnableColliders){
            c.enabled = isCoupling;
        }
        foreach (Collider2D c in this.ouCouplingDisableColliders)
        {
            c.enabled = !isCoupling;
        }
    }

    /// <summary>
    /// Hinge sits on bodyB's GameObject with bodyB's anchor and connects to bodyA at pointCoupling;
    /// if either body is null nothing is created or recorded.
    /// </summary>
    protected void CreateJoint (Rigidbody2D bodyA, Rigidbody2D bodyB, Vector2 anchorB, bool useLimits, float angleMin, float angleMax) {

        Vector2 anchorA = pointCoupling;

        if (null != bodyA && null != bodyB) {
            HingeJoint2D j = AlnoRo.Physics2D.JointCreator.CreateHingeJoint (bodyB.gameObject);
            // Collision between the two joined bodies is turned off so the hitch parts do not push
            // each other apart.
            j.enableCollision = false;
            j.anchor = anchorB;
            j.connectedBody = bodyA;
            j.connectedAnchor = anchorA;

            j.useLimits = useLimits;

            // Limits are written only when requested; otherwise the hinge spins freely.
            if (useLimits) {
                JointAngleLimits2D limits;
                limits = new JointAngleLimits2D ();
                limits.min = angleMin;
                limits.max = angleMax;
                j.limits = limits;
            }
            j.enabled = true;
            this.jointsCreated.Add (j);
        }
    }

    /// <summary>
    /// Runs after the joint exists, so listeners see a connected coupler; the sound plays for both
    /// attach and release.
    /// </summary>
    public void AfterCouplingActions(){
        this.OnCouplingEnableObjects(true);
        if(this.OnAfterCoupling != null)
            this.OnAfterCoupling(this);
        if(null != this.plugEffect)
            this.plugEffect.Play();
    }

    public void AfterDecouplingActions(){
        this.OnCouplingEnableObjects(false);
        if(this.OnAfterDecoupling != null)
            this.OnAfterDecoupling(this);
         if(null != this.plugEffect)
            this.plugEffect.Play();
    }
}
