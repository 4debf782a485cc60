/*
 * Builds the game settings panel from three OptionItem rows plus one toggle. On apply, every row
 * and the toggle are written back into GameOption before the box closes.
 */
using UnityEngine;

public class SettingGame : MonoBehaviour
{
	public UILabel title;
	public OptionItem[] option = new OptionItem[3];
	public UILabel cancel;
	public UILabel ok;
    public UILabel optionTitle;
    public UIToggle toggleDisplay;
    public UILabel toggleDisplayLabel;

    public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("게임 설정");

		option[0].InitButton(eOptionType.AutoSaveDelay, Locale.Text("자동 저장 간격"), new string[]
		{
			string.Format("30{0}", Locale.Text("초")),
			string.Format("1{0}", Locale.Text("분")),
			string.Format("3{0}", Locale.Text("분"))
		});

        option[1].InitButton(eOptionType.CombatShowText, Locale.Text("데미지 표시"), new string[]
        {
            Locale.Text("모두"),
            Locale.Text("내 공격만"),
            Locale.Text("적 공격만"),
        });

        option[2].InitButton(eOptionType.CombatTextSize, Locale.Text("데미지 텍스트 크기"), new string[]
        {
            Locale.Text("보통"),
            Locale.Text("작게"),
        });

        // 시즌 PVP 1위 유저 표시 방법
        optionTitle.text = Locale.Text("시즌 PvP 1위 유저\r\n표시 방법");
        toggleDisplayLabel.text = Locale.Text("경외심 표현 가능할때만 표시");

        cancel.text = Locale.Text("취소");
		ok.text = Locale.Text("적용");

        // The toggle starts from the stored int option converted to bool, and it is converted back
        // with ToInt when applied.
        toggleDisplay.value = GameOption.GetOptionValue(eOptionType.SeasonBestUserDisplay).ToBool();
    }

	public void OnClick_Apply()
	{
		SoundManager.PlayButtonClick();

		for (int i = 0; i < option.Length; ++i)
		{
			option[i].Apply();
		}

        // CheckCanShow is called after the new value is stored, and SetSaveDelayTime after the
        // loop, so both run only once every option has been applied.
        GameOption.SetOptionValue(eOptionType.SeasonBestUserDisplay, toggleDisplay.value.ToInt());
        SeasonPvPBest.Instance.CheckCanShow();

        DataManager.Instance.SetSaveDelayTime();

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
