/*
 * Holds a list of Sysanex.InfinityDungeonEnemyInfo entries, empty on creation.
 */
using System.Collections.Generic;

public class InfinityDungeonEnemy
{
    public List<Sysanex.InfinityDungeonEnemyInfo> list = new List<Sysanex.InfinityDungeonEnemyInfo>();
}
