/*
 * Gives the guild experience earned for each experience log type. The attendance milestones
 * multiply the per-attendance base, so MemberAttendance10 gives 10 * 10 = 100.
 */
using Sysanex;

public static class CommonDefinition
{
	public const int GUILD_EXP_PER_ATTENDANCE = 10;
	public const int GUILD_EXP_GUILD_BATTLE_WIN = 50;
	public const int GUILD_EXP_RESEARCH_COMPLETED = 100;

	public static int GetGuildIncreaseExpAmount( eGuildExperienceLogType logType )
	{
		switch ( logType )
		{
		case eGuildExperienceLogType.MemberAttendance:
			return GUILD_EXP_PER_ATTENDANCE;

		case eGuildExperienceLogType.MemberAttendance5:
			return GUILD_EXP_PER_ATTENDANCE * 5;

		case eGuildExperienceLogType.MemberAttendance10:
			return GUILD_EXP_PER_ATTENDANCE * 10;

		case eGuildExperienceLogType.MemberAttendance20:
			return GUILD_EXP_PER_ATTENDANCE * 20;

		case eGuildExperienceLogType.MemberGuildBattleWin:
			return GUILD_EXP_GUILD_BATTLE_WIN;

		case eGuildExperienceLogType.ResearchCompleted:
			return GUILD_EXP_RESEARCH_COMPLETED;
		}

		// Any log type not listed here adds no experience.
		return 0;
	}
}
