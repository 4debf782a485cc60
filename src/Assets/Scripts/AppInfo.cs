/// <summary>
/// Holds the in-app version prefix, which is the package identifier plus a trailing dot.
/// </summary>
public static class AppInfo
{
    public static readonly string IN_APP_VERSIOIN = Global.PACKAGE + ".";

    public static readonly bool PURCHASED_VERSION = false;
}
