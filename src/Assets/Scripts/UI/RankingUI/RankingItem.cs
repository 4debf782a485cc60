/*
 * Fills one ranking row from a RankingInfoClass and, on tap, opens the user-info box or a grade
 * tooltip; the player's own row gets a stronger frame color.
 */
using UnityEngine;
using Sysanex;

public class RankingItem : MonoBehaviour, iMessageBox
{
	public UILabel rank;
	public UISprite portrait;
	public UILabel nickname;
	public UILabel rating;
	public UISprite gradeIcon;
	public UISprite frame;

	private RankingInfoClass item;

	//-------------

	public void Init(RankingInfoClass item, bool isMine = false)
	{
		this.item = item;

		rank.text = item.ranking.ToString();
		nickname.text = item.nickName;
		rating.text = item.rating.ToString();
		portrait.spriteName = Util.GetPortrait(item.portraitIndex);
		gradeIcon.spriteName = Util.GetRankIcon(item.rankGrade);
		// The button's normal sprite is set to the grade sprite so the button's state changes keep
		// showing this grade icon.
		gradeIcon.GetComponent<UIButton>().normalSprite = gradeIcon.spriteName;
		gradeIcon.MakePixelPerfect();

		// The own row uses a deeper yellow frame, other rows a pale one.
		if(true == isMine)
		{
			frame.color = Util.ToColor(255, 217, 94);
		}
		else
		{
			frame.color = Util.ToColor(255, 248, 223);
		}
	}

	//--------------------
	// UI Event

	public void OnClick_Item()
	{
		SoundManager.PlayButtonClick();

		// Passes the main server along with the user number to the user-info box.
		MessageBoxManager.Instance.Show(this, eMessageBoxType.ShowUserInfo, item.userNo, item.mainServer);
	}

	public void OnClick_GradeInfo()
	{
		SoundManager.PlayButtonClick();

		ToolTip.Instance.Show(gradeIcon.gameObject, Util.GetRankName(item.rankGrade));
	}

	//-------------

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
