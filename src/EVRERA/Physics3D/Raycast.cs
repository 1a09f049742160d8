/*
 * Casts a 3D physics ray from a camera through a screen point. It either returns the hit flag with
 * its RaycastHit or returns the GameObject of the collider that was hit.
 */
using UnityEngine;

namespace EVRERA.Physics3D
{
    public static class Raycast
    {
        public static bool Do(Camera camera, ref Vector2 screenPoint, out RaycastHit hitInfo)
        {
            bool hitted = false;
            Ray raycast = camera.ScreenPointToRay(screenPoint);
            hitted = Physics.Raycast(raycast, out hitInfo);
            return hitted;
        }

        public static GameObject Do(Camera camera, ref Vector2 screenPoint)
        {
            // This stays null when nothing is hit, so callers must check the result before using
            // it.
            GameObject hitted = null;
            Ray raycast = camera.ScreenPointToRay(screenPoint);
            RaycastHit raycastHit;

            if (Physics.Raycast(raycast, out raycastHit) && null != raycastHit.collider)
            {
                hitted = raycastHit.collider.gameObject;
            }

            return hitted;
        }
    }
}
