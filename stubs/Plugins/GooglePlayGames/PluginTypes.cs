// Stand-in for the Google Play Games plug-in types that its own files in src/ (IClientImpl, Stats, Result) name (GooglePlayGames, not available here): declarations only, as those files use no members of them.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
	}

	public enum CommonStatusCodes
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	public class PendingResult<R>
	{
	}

	public class Status
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
