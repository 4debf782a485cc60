/*
 * Applies the chosen performance level, calls SetFrameRate only after Apply has stored the new
 * GamePerformance value, and then closes the box.
 */
using UnityEngine;

public class SettingPerformance : MonoBehaviour
{
	public UILabel title;
	public OptionItem option;
	public UILabel cancel;
	public UILabel ok;

	public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("게임 성능");

		option.InitButton(eOptionType.GamePerformance, Locale.Text("게임 성능"), new string[]
		{
			Locale.Text("낮음"),
			Locale.Text("보통"),
			Locale.Text("높음"),
		});

		cancel.text = Locale.Text("취소");
		ok.text = Locale.Text("적용");
	}

	public void OnClick_Apply()
	{
		SoundManager.PlayButtonClick();

		option.Apply();

		DeviceManager.Instance.SetFrameRate();

		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
