namespace TelleVia.Background
{
    /// <summary>
    /// Name of a deep sky prefab in PathTo.DeepSkyPrefabs; empty loads none.
    /// </summary>
    public enum DeepSkyName
    {
        empty = 0
    }
}
