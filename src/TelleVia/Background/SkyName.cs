namespace TelleVia.Background
{
    /// <summary>
    /// Name of a sky prefab in PathTo.SkyPrefabs; empty loads none.
    /// </summary>
    public enum SkyName
    {
        empty = 0
    }
}
