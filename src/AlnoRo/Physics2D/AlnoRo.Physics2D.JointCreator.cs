/*
 * Adds a 2D hinge joint or distance joint to a GameObject and returns it disabled, with automatic
 * anchor setup turned off, so the caller must set anchors and the connected body before enabling
 * it.
 */
using UnityEngine;

namespace AlnoRo.Physics2D
{
    public static class JointCreator
    {
        public static HingeJoint2D CreateHingeJoint(GameObject obj)
        {
            var joint = obj.AddComponent<HingeJoint2D>();
            joint.enabled = false;

            joint.autoConfigureConnectedAnchor = false;
            joint.enableCollision = false;
            joint.useMotor = false;
            joint.useLimits = false;

            return joint;
        }

        public static DistanceJoint2D CreateDistanceJoint(GameObject obj)
        {
            var joint = obj.AddComponent<DistanceJoint2D>();
            joint.enabled = false;

            joint.autoConfigureConnectedAnchor = false;
            joint.autoConfigureDistance = false;
            // With this set, the bodies can move closer than the distance but not farther apart,
            // like a rope rather than a rod.
            joint.maxDistanceOnly = true;

            joint.enableCollision = false;

            return joint;
        }
    }
}
