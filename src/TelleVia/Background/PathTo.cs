namespace TelleVia.Background
{
    /// <summary>
    /// Resources folders of the background prefabs; each ends with "/" so the prefab name can be
    /// appended.
    /// </summary>
    public static class PathTo
    {
        public const string DeepSkyPrefabs = ResourcesPath.Backgrounds + "DeepSky/";
        public const string GroundPrefabs = ResourcesPath.Backgrounds + "Ground/";
        public const string SkyPrefabs = ResourcesPath.Backgrounds + "Sky/";
    }
}
