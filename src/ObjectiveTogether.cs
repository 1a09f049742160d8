/*
 * Objective completed when the head member of the assigned pilot enters this object's 2D trigger.
 * BeforeStart replaces all three display sprites with that pilot's head texture, so it needs who
 * and its head's CharacterHead to be set. Start checks who afterwards and throws if it is missing.
 */
using System;
using UnityEngine;

public class ObjectiveTogether : ObjectiveGeneric
{
    public Pilot who;

    public override void BeforeStart()
    {
        this.SetupImages();
    }

    protected override void Start()
    {
        base.Start();

        if (null == this.who)
        {
            throw new UnityException("Especificar o [who] do script [ObjectiveTogether]");
        }
    }

    public void SetupImages()
    {
        CharacterHead characterHead = this.who.memberHead.GetComponent<CharacterHead>();

		this.texturePending = characterHead.mainHeadTexture;
		this.textureDone = characterHead.mainHeadTexture;
		this.textureHelperItem = characterHead.mainHeadTexture;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (this.objectiveInfo != null)
        {
            if (null != this.who && other.gameObject.Equals(this.who.memberHead))
            {
                OnComplete();
            }
        }
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
    }
}
