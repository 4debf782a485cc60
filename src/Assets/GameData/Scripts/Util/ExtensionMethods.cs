/*
 * Static extension helpers that turn numbers into label text, convert between numeric, bool and
 * protected value types, parse date strings, and map a world position into the UI camera's space.
 * The int overload of ToAbbFormat widens to long, so both integer types go through the same
 * abbreviation loop.
 */
using UnityEngine;
using Sysanex;
using CodeStage.AntiCheat.ObscuredTypes;

public static class ExtensionMethods
{
    /// <summary>
    /// 축약 단위: a는 1,000 단위, b는 1,000,000 단위, c는 1,000,000,000 단위...
    /// </summary>
    private static readonly string[] abbUnits = { "a", "b", "c", "d", "e", "f" };

    public static string ToNumberFormat(this int value)
    {
        // The n0 format uses the current culture's group separator and no decimals, so 1234567
        // becomes "1,234,567" in an English culture.
        return string.Format("{0:n0}", value);
    }

    public static string ToNumberFormat(this long value)
    {
        return string.Format("{0:n0}", value);
    }

    public static string ToNumberFormat(this float value)
    {
        return string.Format("{0:n0}", value);
    }

    public static string ToAbbFormat(this int value, bool showDecimalPoint = false)
    {
        return ((long)value).ToAbbFormat(showDecimalPoint);
    }

    public static string ToAbbFormat(this long value, bool showDecimalPoint = false)
    {
        // the size of the amount: callers put the sign themselves (AssetUpdateEffect: "+{0}" / "-{0}")
        if (value < 0)
            value = -value;
        double abbValue = value;
        int unit = -1;

        // Each pass divides by 1000 and moves one unit up, stopping at the last unit. Example:
        // 1,234,567 becomes 1234.567 with unit 0, then 1.234567 with unit 1, giving "b".
        while ((abbValue >= 1000 || abbValue <= -1000) && unit < abbUnits.Length - 1)
        {
            abbValue /= 1000;
            unit++;
        }

        // Values under 1000 keep no unit letter, so 999 stays "999".
        if (unit < 0)
            return value.ToString();

        if (showDecimalPoint)
            return string.Format("{0:0.##}{1}", System.Math.Truncate(abbValue * 100) / 100, abbUnits[unit]);

        return string.Format("{0}{1}", System.Math.Truncate(abbValue), abbUnits[unit]);
    }

    public static string ToDecimalPointFormat(this float value, int decimalPointCount = 1)
    {
        return value.ToString("F" + decimalPointCount);
    }

    public static string ToFormat(this float value, int decimalPointCount)
    {
        // Trailing zeros are dropped: with 2 digits, 1.5f gives "1.5" and 2f gives "2", whereas
        // ToDecimalPointFormat always keeps that many digits.
        return value.ToString("0." + new string('#', decimalPointCount));
    }

    public static int ToInt(this float value)
    {
        // Mathf.RoundToInt returns the even integer for .5 values, so 2.5f gives 2.
        return Mathf.RoundToInt(value);
    }

    public static int ToInt(this eItemID value)
    {
        return (int)value;
    }

    public static int ToInt(this ObscuredInt value)
    {
        return (int)value;
    }

    public static int ToInt(this bool value)
    {
        return value ? 1 : 0;
    }

    public static int ToInt(this ObscuredBool value)
    {
        return ((bool)value).ToInt();
    }

    public static bool ToBool(this int value)
    {
        return value != 0;
    }

    public static System.DateTime ToDateTime(this string value)
    {
        return System.DateTime.Parse(value);
    }

    public static Vector2 ToUIPosFromWorldPos(this Vector2 worldPos)
    {
        UIManager uiManager = SingletonMono_Destroyable<UIManager>.Instance;

        // Projects through the main camera to screen coordinates, then back through the UI camera.
        return uiManager.uiCamera.ScreenToWorldPoint(uiManager.mainCamera.WorldToScreenPoint(worldPos));
    }
}
