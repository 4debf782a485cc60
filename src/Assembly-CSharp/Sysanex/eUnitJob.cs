/*
 * Unit job kinds; Max equals nine, the count of jobs before it.
 */
namespace Sysanex
{
    public enum eUnitJob
    {
        Assassin,
        WarriorDelaer,
        WarriorTanker,
        Knight,
        Range,
        Mage,
        DarkMage,
        Healer,
        Buffer,
        Max
    }
}
