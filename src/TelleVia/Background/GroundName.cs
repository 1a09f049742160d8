namespace TelleVia.Background
{
    /// <summary>
    /// Name of a ground prefab in PathTo.GroundPrefabs; empty loads none.
    /// </summary>
    public enum GroundName
    {
        empty = 0
    }
}
