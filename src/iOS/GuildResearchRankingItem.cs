/*
 * One row of the member research ranking. It shows the rank passed in by GuildResearchRanking,
 * plus the member's portrait, flag, nickname and total research time, and clicking it opens the
 * user info box.
 */
using UnityEngine;
using Sysanex;

public class GuildResearchRankingItem : MonoBehaviour, iMessageBox
{
    public UILabel		rank;
    public UISprite		portrait;
    public UISprite		flag;
    public UILabel		nickname;
    public UILabel		rating;

    private GuildUserInfo userInfo;

    public void Init(int rank, GuildUserInfo userInfo)
    {
        this.userInfo		= userInfo;

        this.rank.text		= rank.ToString();

        portrait.spriteName	= Util.GetPortrait(userInfo.portraitIndex);
        // The member's location string is used directly as the flag sprite name.
        flag.spriteName		= userInfo.location;
        nickname.text		= userInfo.userNickName;
        rating.text			= userInfo.totalResearchTime.ToString();
    }

    #region Event Handler
    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();        

        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.ShowUserInfo, userInfo.userNo);
    }
    #endregion

    /// <summary>
    /// Required by iMessageBox so the row can open a message box; its results are ignored.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
