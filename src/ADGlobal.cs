/// <summary>
/// Global ad switch: IsEnabled returns a private flag that starts true, and nothing here changes
/// it; UnityAdVideoEnabled is a separate public flag.
/// </summary>
public static class ADGlobal
{
    private static bool _enabled = true;

    public static bool IsEnabled
    {
        get
        {
            return _enabled;
        }
    }

    public static bool UnityAdVideoEnabled;
}
