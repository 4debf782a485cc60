using System;
using Sysanex;

// Delcare a temporal stat on the stat sheet
// It is used to calculate sum of buffs for a stat
// ex, lvl2 strength buff and lvl4 strength buff
// is quite different when two are summed together
// for a single stat
[Serializable]
public class BuffStatInfo
{
    /// <summary>
    /// Entries sharing one buffType are meant to be summed into that stat.
    /// </summary>
    public eStatType buffType; // Whoch stat does this var hold
    public double value; // how much
}
