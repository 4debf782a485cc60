/*
 * Version comparison outcomes with explicit integer values, so int casts stay stable.
 */
namespace Sysanex
{
    public enum eVersionCompareResultType
    {
        Error = 0,
        Ok = 1,
        HaveToDownload = 2,
        ShallYouDownload = 3,
        Change = 4
    }
}
