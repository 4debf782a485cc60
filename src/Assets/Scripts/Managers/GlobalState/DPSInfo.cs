/// <summary>
/// Holds physical, magic and total damage as longs plus the two damage shares as floats; Clear
/// zeroes all five.
/// </summary>
public class DPSInfo
{
    public long physicsDamage;
    public long magicDamage;
    public long totalDamage;
    public float physicsDamageRatio;
    public float magicDamageRatio;

    public void Clear()
    {
        physicsDamage = 0;
        magicDamage = 0;
        totalDamage = 0;
        physicsDamageRatio = 0;
        magicDamageRatio = 0;
    }
}
