/*
 * Shows a single push-notification row and applies it when the apply button is pressed; here the
 * choices are listed on first and off second.
 */
using UnityEngine;

public class SettingPush : MonoBehaviour
{
	public UILabel title;
	public OptionItem[] option = new OptionItem[1];
	public UILabel cancel;
	public UILabel ok;

	public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("푸시 알림 설정");

		cancel.text = Locale.Text("취소");
		ok.text = Locale.Text("적용");

		option[0].InitButton(eOptionType.PushArlamOnOff, Locale.Text("푸시 알림"), new string[]
		{
			Locale.Text("켜기"),
			Locale.Text("끄기"),
		});
	}

	public void OnClick_Apply()
	{
		SoundManager.PlayButtonClick();
		
		for (int i = 0; i < option.Length; ++i)
		{
			option[i].Apply();
		}
	}
}
