/*
 * Offers the language choice list but does not apply it right away. OnClick_Apply only asks for
 * confirmation, and OnResult applies the option and quits the game when the SimpleConfirm box is
 * answered with Confirm.
 */
using UnityEngine;

public class SettingLanguage : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public OptionItem option;
	public UILabel cancel;
	public UILabel ok;

	public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("언어 설정");

		option.InitButton(eOptionType.GameLanguage, Locale.Text("언어"), new string[]
		{
            Locale.Text("자동"),
			Locale.Text("한국어"),
			Locale.Text("영어"),
			Locale.Text("일본어"),
			Locale.Text("중국어(간체)"),
			Locale.Text("독일어"),
			Locale.Text("러시아어"),
			Locale.Text("포르투갈어"),
			Locale.Text("폴란드어"),
			Locale.Text("스페인어"),
			Locale.Text("프랑스어"),
			Locale.Text("이탈리아어"),
            Locale.Text("인도네시아어"),
            Locale.Text("태국어"),
            Locale.Text("덴마크어")
        });

		cancel.text = Locale.Text("취소");
		ok.text = Locale.Text("적용");
	}

	public void OnClick_Apply()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleConfirm, Locale.Text("선택한 언어를 적용하기 위해 게임을 다시 실행해야합니다.\r\n적용 후 게임을 종료할까요?"));
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.SimpleConfirm)
        {
			// Any other answer leaves the stored language untouched, since option.Apply is never
			// reached.
			if (result == eMessageBoxResult.Confirm)
            {
				option.Apply();

				GameManager.Instance.Quit();
			}
		}
	}
}
