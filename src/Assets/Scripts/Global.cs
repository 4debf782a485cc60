/*
 * Holds app-wide values: the package id from Application.identifier, the client version, the
 * latest known version, a Play Store link for the package and the store product ids.
 * LATEST_VERSION starts as CLIENT_VERSION, so until something assigns it, CompareVersion compares
 * the client version with itself.
 */
using UnityEngine;
using Sysanex;

public static class Global
{
    public static readonly string PACKAGE = Application.identifier;

    public static Version CLIENT_VERSION = new Version(1, 0, 0);

    public static Version LATEST_VERSION = CLIENT_VERSION;

    public static readonly string APP_STORE_URL = "market://details?id=" + PACKAGE;

    public const string LITE_DAILY_JEWEL_PACKAGE = "litedailyjewelpackage";
    public const string DAILY_JEWEL_PACKAGE = "dailyjewelpackage";
    public const string STARTER_PACKAGE1 = "starterpackage1";
    public const string STARTER_PACKAGE2 = "starterpackage2";
    public const string BLESSING_JEWEL_PACKAGE = "blessingjewel1";
    public const string JEWEL1 = "jewel1";
    public const string JEWEL2 = "jewel2";
    public const string JEWEL3 = "jewel3";
    public const string JEWEL4 = "jewel4";
    public const string JEWEL5 = "jewel5";
    public const string JEWEL6 = "jewel6";
    public const string SPEED1 = "speed1";
    public const string SPEED2 = "speed2";

    public static eVersionCompareResultType CompareVersion()
    {
        return CLIENT_VERSION.CompareVersion(LATEST_VERSION);
    }
}
