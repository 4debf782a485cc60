/*
 * One row of the guild ranking list, filled by Init from a GuildRankingInfoClass. Rows for the
 * user's own guild get a warmer frame color, and clicks open the guild detail box or a rank grade
 * tooltip.
 */
using UnityEngine;
using Sysanex;

public class GuildRankingItem : MonoBehaviour, iMessageBox
{
    public UILabel		rank;
    public UISprite		guildMark;
    public UILabel		guildName;
    public UILabel		rating;
    public UISprite		gradeIcon;
    public UISprite		frame;

    private GuildRankingInfoClass item;

    public void Init(GuildRankingInfoClass item, bool isMine = false)
    {
        this.item			= item;

        rank.text			= item.ranking.ToString();	// 순위
        guildName.text		= item.guildName;			// 길드 이름
        rating.text			= item.rating.ToString();	// rating
        
        guildMark.spriteName	= Util.GetGuildIcon(item.guildMark);

        gradeIcon.spriteName	= Util.GetRankIcon(item.rankGrade);
        // Gives the grade button the same normal sprite as the icon so the button keeps showing
        // this rank icon; MakePixelPerfect then sizes the sprite to its native size.
        gradeIcon.GetComponent<UIButton>().normalSprite	= gradeIcon.spriteName;
        gradeIcon.MakePixelPerfect();

        if (isMine == true)
        {
            frame.color		= Util.ToColor(255, 217, 94);
        }
        else
        {
            frame.color		= Util.ToColor(255, 248, 223);
        }
    }

    #region Event Handler
    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();

        // Opens the guild detail message box for this row's guild number.
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.GuildDetailInfo, item.guildNo);
    }

    public void OnClick_GradeInfo()
    {
        SoundManager.PlayButtonClick();

        SingletonMono_Destroyable<ToolTip>.Instance.Show(gradeIcon.gameObject, Util.GetRankName(item.rankGrade), ePosDirection.Auto, false);
    }
    #endregion

    /// <summary>
    /// Required by iMessageBox so this row can be passed to MessageBoxManager.Show; results from
    /// the detail box are ignored.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
