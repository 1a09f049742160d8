/*
 * Pickup objective on a rotating object. When the assigned pilot's head enters its 2D trigger, the
 * object vanishes, emits particles and completes. A member of another pilot either completes it
 * too, when anyPilot is set (which BeforeStart forces in two-player mode), or takes it away and
 * marks the objective failed; with OnlyMainPilot set, other pilots' members are ignored. Any
 * colliding object carrying a destroyer that names this object also fails it, and isTaken keeps
 * the take animation to a single run.
 */
using System;
using UnityEngine;

public class ObjectiveTakeObject : ObjectiveGeneric
{
    public bool OnlyMainPilot;

    public bool anyPilot;

    public Pilot pilot;

    private bool isTaken;

    public ParticleEmitter particleEmitter;

    public ParticleAnimator particleAnimator;

    public bool flagRotate = true;

    public Vector3 rotateAxis = new Vector3(0f, 1f, 0f);

    public float rotateAnglePerSecond = 180f;

    public override void BeforeStart()
    {
        if (GameFlags.LevelController != null && GameFlags.LevelController.Module == GameModule.TwoPlayers)
        {
            this.anyPilot = true;
        }
    }

    protected override void Start()
    {
        base.Start();
        // Particles stay off until the object is taken.
        this.particleEmitter.emit = false;
    }

    private void Update()
    {
        if (this.flagRotate)
        {
            // The angle scales with frame time, so the rotation speed does not depend on frame
            // rate. Example: 180 degrees per second at 0.02 s per frame turns 3.6 degrees.
            float angle = Time.deltaTime * this.rotateAnglePerSecond;
            base.gameObject.transform.Rotate(this.rotateAxis, angle);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (this.objectiveInfo != null && !this.failed && this.pilot != null)
        {
            if (other.gameObject.Equals(this.pilot.memberHead))
            {
                if (!this.completedThisTime)
                {
                    this.ObjectTakedAnimation(this.pilot);
                }
                // OnComplete is still called on later entries; its own guard stops the actions and
                // events from repeating.
                base.OnComplete();
            }
            else
            {
                CharacterMember member = other.gameObject.GetComponent<CharacterMember>();
                if (null != member && null != member.pilot && member.pilot != this.pilot && !this.OnlyMainPilot)
                {
                    // In shared mode the assigned pilot still sounds the horn, whichever pilot
                    // touched the object.
                    if (this.anyPilot)
                    {
                        if (!this.completedThisTime)
                        {
                            this.ObjectTakedAnimation(this.pilot);
                        }
                        base.OnComplete();
                    }
                    else if (!this.completedThisTime)
                    {
                        // Another pilot got there first, so the objective fails and that pilot
                        // sounds the horn.
                        this.failed = true;
                        this.ObjectTakedAnimation(member.pilot);
                    }
                }
            }
            // The destroyer check runs after the pilot checks for every collider while the
            // objective is not failed, and it fails the objective by hiding the object.
            ObjetiveTakeItDestroyer destroyer = other.gameObject.GetComponent<ObjetiveTakeItDestroyer>();
            if (null != destroyer && destroyer.HasToDestroy(base.gameObject.name))
            {
                this.ObjectiveFailureAnimation();
            }
        }
    }

    private void ObjectTakedAnimation(Pilot whoTaked)
    {
        // isTaken makes sure the horn, the hiding and the particles run only once, even across
        // several trigger entries.
        if (!this.isTaken)
        {
            this.isTaken = true;
            whoTaked.Horn();
            this.TurnInvisible();
            if (this.particleAnimator != null && this.particleEmitter != null)
            {
                // With autodestruct set, the legacy particle system's GameObject is destroyed once
                // its particles die out.
                this.particleAnimator.autodestruct = true;
                this.particleEmitter.emit = true;
            }
        }
    }

    private void ObjectiveFailureAnimation()
    {
        this.failed = true;
        if (!this.isTaken)
        {
            this.isTaken = true;
            this.TurnInvisible();
        }
    }

    private void TurnInvisible()
    {
        Renderer renderer = base.gameObject.GetComponent<Renderer>();
        if (renderer != null)
        {
            renderer.enabled = false;
        }
    }

    protected override void OnFinishLevel(float timeToFinishLevel)
    {
    }
}
