/*
 * Fills a PvP summary widget with a rank badge, title, rating and ranking, and shows the rank name
 * in a tooltip when the badge is tapped. The title uses the bold default font for multibyte
 * languages and the Trajan font otherwise.
 */
using UnityEngine;

public class CurrentPvPInfo : MonoBehaviour
{
    public UISprite badge;
    public UILabel title;
    public UILabel rating;
    public UILabel ranking;
    public UILabel rankingInfo;
    private Sysanex.eRankGrade grade;
    private ShowUserInfo showUserInfo;

    public void Init(Sysanex.eRankGrade grade, string title, int rating, int ranking, ShowUserInfo showUserInfo = null)
    {
        this.grade = grade;
        this.showUserInfo = showUserInfo;

        this.badge.spriteName = Util.GetRankIcon(grade);
        // The button's normal sprite is set to the badge too, so the button returns to this badge
        // after hover or press.
        this.badge.GetComponent<UIButton>().normalSprite = this.badge.spriteName;
        this.badge.MakePixelPerfect();

        this.title.text = title;
        this.rating.text = rating.ToString();

        if (DataManager.IsMultibyteLanguage())
        {
            this.title.trueTypeFont = SingletonMono_Destroyable<UIManager>.Instance.defaultBoldFont;
        }
        else
        {
            this.title.trueTypeFont = SingletonMono_Destroyable<UIManager>.Instance.trajanTextFont;
        }

        // A ranking of 9999 is shown as a dash with no suffix.
        if (ranking == 9999)
        {
            this.ranking.text = "-";
            this.rankingInfo.text = string.Empty;
        }
        else
        {
            this.ranking.text = ranking.ToString();
            // The suffix is picked by exact value: 1, 2 and 3 get st, nd and rd, and every other
            // value gets th, so 11 shows as 11th.
            if (ranking == 1)
            {
                rankingInfo.text = "st";
            }
            else if (ranking == 2)
            {
                rankingInfo.text = "nd";
            }
            else if (ranking == 3)
            {
                rankingInfo.text = "rd";
            }
            else
            {
                rankingInfo.text = "th";
            }
        }
    }

    public void OnClick_Badge()
    {
        // The tap is ignored while the optional showUserInfo is showing character info; a null
        // showUserInfo never blocks it.
        if (this.showUserInfo != null && this.showUserInfo.IsShowCharacterInfo())
        {
            return;
        }

        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(this.badge.gameObject, Util.GetRankName(grade), ePosDirection.Auto);
    }
}
