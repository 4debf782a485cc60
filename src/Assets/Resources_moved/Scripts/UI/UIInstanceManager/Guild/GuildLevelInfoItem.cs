/*
 * One guild level row: Init labels the level, sets its description from the guild info, and shows
 * the apply marker when CanRewardGuildLevel is true; UpdateInfo rechecks that marker.
 */
using UnityEngine;

public class GuildLevelInfoItem : MonoBehaviour
{
	public UILabel levelInfo;
	public UILabel desc;
	public GameObject apply;

	private UserGuildInfo guildInfo;
	private int level;

	public void Init( UserGuildInfo guildInfo, int level )
	{
		this.guildInfo = guildInfo;
		this.level = level;

		levelInfo.text = string.Format( "{0} {1}", Locale.Text( "레벨" ), level );
		desc.text = guildInfo.GetLevelUpInfoTitle( level );

		apply.SetActive( guildInfo.CanRewardGuildLevel( level ) );
	}

	public void UpdateInfo()
	{
		this.apply.SetActive( this.guildInfo.CanRewardGuildLevel( this.level ) );
	}
}
