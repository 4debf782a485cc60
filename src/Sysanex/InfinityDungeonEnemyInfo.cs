/*
 * Plain data holder pairing an int position with an eUnitLevelType level.
 */
namespace Sysanex
{
    public class InfinityDungeonEnemyInfo
    {
        public int position;
        public eUnitLevelType level;
    }
}
