/*
 * Fills one row of the PvP log list with portrait, name, mode and date, and win or loss with a
 * rating change. Tapping the row opens the opponent's user info box.
 */
using System.Net.Sockets;
using CodeStage.AntiCheat.ObscuredTypes;
using JsonFx.Json;
using UnityEngine;
using Sysanex;

public class BattleLogItem : MonoBehaviour, iMessageBox
{
    public UISprite portrait;
    public UILabel nickname;
    public UILabel description;
    public UILabel result;
    public UILabel rating;

    private BattleLogInfoClass log;

    public void Init(BattleLogInfoClass log, eBattleLogType battleLogType)
    {
        this.log = log;

        portrait.spriteName = Util.GetPortrait(log.portraitIndex);
        nickname.text = log.nickname;
        description.text = string.Format("{0}({1})", Util.GetPvPName(log.pvpType), log.date);

        if (log.result == eBattleResult.Win)
        {
            result.text = Locale.Text("승리");
            // The rating text is fixed here: +5 for a win and -3 for a loss.
            rating.text = string.Format("+{0}", 5);
        }
        else
        {
            result.text = Locale.Text("패배");
            rating.text = string.Format("-{0}", 3);
        }

        // In the defence log the rating always reads 0, overriding the values above.
        if (battleLogType == eBattleLogType.Defence)
            rating.text = "0";
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, log.userNo, log.mainServer);

    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }
}
