/*
 * Objective completed when one specific GameObject, whoMustArrives, enters this object's 2D
 * trigger. BeforeStart checks that PartVersion is set and fills any unassigned sprite slots from
 * the arriving object's SpriteRenderer, throwing if that renderer or its sprite is missing. Start
 * then hides this object's own renderer, so only the trigger area remains.
 */
using UnityEngine;

public class ObjectiveNewPart : ObjectiveGeneric
{
    public string PartVersion = string.Empty;

    public VehicleModelID vehicleModelID;

    public PartType partType;

    public GameObject whoMustArrives;

    public override void BeforeStart()
    {
        this.PreValidate();
        this.SetupImages();
    }

    protected override void Start()
    {
        base.Start();

        // The marker is hidden at runtime; objects without a Renderer are left as they are.
        if (this.GetComponent<Renderer>() != null)
        {
            this.GetComponent<Renderer>().enabled = false;
        }
    }

    private void PreValidate()
    {
        if (string.IsNullOrEmpty(PartVersion))
        {
            throw new UnityException("No [ObjectiveNewPart] defina a versao da peça que sera liberada [PartVersion]");
        }
    }

	private void SetupImages()
    {
        SpriteRenderer spriteRenderer = whoMustArrives.GetComponent<SpriteRenderer>();
        if (null == spriteRenderer)
        {
            throw new UnityException("No [ObjectiveNewPart].[whoMustArrives] sem SpriteRenderer");
        }

        if (null == spriteRenderer.sprite)
        {
            throw new UnityException("No [ObjectiveNewPart].[whoMustArrives].SpriteRenderer sem Texture2D");
        }

        // Only empty slots are filled, so sprites set in the inspector take precedence.
        if (null == this.texturePending)
        {
			this.texturePending = spriteRenderer.sprite;
        }

        if (null == this.textureDone)
        {
			this.textureDone = spriteRenderer.sprite;
        }

        if (null == this.textureHelperItem)
        {
			this.textureHelperItem = spriteRenderer.sprite;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matching is by GameObject reference, so a collider on a child of whoMustArrives does not
        // count.
        if (this.whoMustArrives == other.gameObject)
        {
            OnComplete();
        }
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
    }
}
