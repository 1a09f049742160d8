/*
 * When executed, finds the vehicle root by name anywhere in the scene and, if balancer changes are
 * enabled, moves the first Balancer in that root or its children to a new position.
 */
using UnityEngine;

public class ChangeVehicleAction : ActionGeneric
{
    [System.Serializable]
    public class BalancerChanges {
        public bool enable;
        public bool changePosition;
        public Vector3 newPosition = new Vector3(0,0,0);
    }

    public BalancerChanges balancerChanges = new BalancerChanges();
    public string vehicleRootName = string.Empty;


    public override void Execute()
    {
        if (!string.IsNullOrEmpty(vehicleRootName))
        {
            GameObject gmObj = GameObject.Find(vehicleRootName);
            if (null != gmObj)
            {
                ApplyBalancerChanges(gmObj);
            }
        }
    }

    private void ApplyBalancerChanges(GameObject vehicleRoot)
    {
        if (balancerChanges.enable)
        {
            Balancer balancer = vehicleRoot.GetComponentInChildren<Balancer>();
            if (balancer != null)
            {
                if (balancerChanges.changePosition)
                {
                    // Only x and y reach SetPosition, because the cast to Vector2 drops z, so (1,
                    // 2, 5) becomes (1, 2).
                    balancer.SetPosition((Vector2)balancerChanges.newPosition);
                }
            }
        }
    }
}
