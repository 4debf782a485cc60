/*
 * Fills one battle log row with the opposing guild's mark and name, the attacker's nickname, the
 * mode name, the date and the result. The row also opens the guild or attacker info box when
 * clicked.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleLogItem : MonoBehaviour, iMessageBox
{
	public UISprite portrait;

	public UILabel nickname;

	public UILabel attacker;

	public UILabel description;

	public UILabel result;

	public UILabel rating;

	private GuildBattleLogInfoClass log;

	private eBattleLogType battleLogType;

	public void Init(GuildBattleLogInfoClass log, eBattleLogType battleLogType)
	{
		this.log = log;
		this.battleLogType = battleLogType;
		portrait.spriteName = Util.GetGuildIcon(log.guildMark);
		nickname.text = log.guildName;
		attacker.text = string.Format("{0}: {1}", Locale.Text("공격자"), log.attacker.nickname);
		description.text = string.Format("{0}({1})", Util.GetGuildBattleName(log.battleType), log.date);
		if (log.result == eBattleResult.Win)
		{
			result.text = Locale.Text("승리");
			// The row shows +5 for a win and -3 for a loss, but the Defence check below always
			// overrides this to 0.
			rating.text = $"+{5}";
		}
		else
		{
			result.text = Locale.Text("패배");
			rating.text = $"-{3}";
		}
		if (battleLogType == eBattleLogType.Defence)
		{
			rating.text = "0";
		}
	}

	public void OnClick_GuildInfo()
	{
		SoundManager.PlayButtonClick();
		// Uses the log kept from Init, so the click handlers depend on Init having run.
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildDetailInfo, log.guildNo);
	}

	public void OnClick_Attacker()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, log.attacker.userNo);
	}

	/// <summary>
	/// Implemented only so this row can be passed as the message box owner; any result is ignored.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
