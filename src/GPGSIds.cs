/// <summary>
/// Collects five achievement identifiers as string constants, so code refers to a named field
/// instead of repeating the raw id text.
/// </summary>
public static class GPGSIds
{
    public const string achievement_galodebronze = "ACHIEVEMENT_ID_GALODEBRONZE";
    public const string achievement_galoamigo = "ACHIEVEMENT_ID_GALOAMIGO";
    public const string achievement_galofrito = "ACHIEVEMENT_ID_GALOFRITO";
    public const string achievement_galodeouro = "ACHIEVEMENT_ID_GALODEOURO";
    public const string achievement_galodeprata = "ACHIEVEMENT_ID_GALODEPRATA";
}
