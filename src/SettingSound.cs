/*
 * Edits the sound settings through two on/off buttons and two volume sliders. Applying writes all
 * four options and refreshes both volumes. It then starts or stops background music to match the
 * stored on/off value.
 */
using UnityEngine;

public class SettingSound : MonoBehaviour
{
	public UILabel title;
	public OptionItem[] option = new OptionItem[4];
	public UILabel cancel;
	public UILabel ok;

	public void Show()
	{
		Util.SetTitleFont(title);
		title.text = Locale.Text("사운드 설정");

		option[0].InitButton(eOptionType.EffectSoundOnOff, Locale.Text("효과음"), new string[]
		{
			Locale.Text("끄기"),
			Locale.Text("켜기"),
		});

		option[1].InitSlider(eOptionType.EffectSoundVolume, Locale.Text("효과음 볼륨"));

		option[2].InitButton(eOptionType.BackgroundSoundOnOff, Locale.Text("배경음"), new string[]
		{
			Locale.Text("끄기"),
			Locale.Text("켜기"),
		});

		option[3].InitSlider(eOptionType.BackgroundSoundVolume, Locale.Text("배경음 볼륨"));

		cancel.text = Locale.Text("취소");
		ok.text = Locale.Text("적용");
	}

    public void OnClick_Apply()
	{
		SoundManager.PlayButtonClick();

		for (int i = 0; i < option.Length; ++i)
		{
			option[i].Apply();
		}
        /*배경음*/ SoundManager.Instance.SetBGMVolume(-1);
        /*효과음*/ SoundManager.Instance.SetEffectVolume(-1);

        // A stored value of 1 starts the music and any other value stops it, so the music state
        // follows the option just applied.
        if (GameOption.GetOptionValue(eOptionType.BackgroundSoundOnOff) == 1)
        {
            SoundManager.Instance.PlayBGM(string.Empty, 0.0f, true, 0.3f);
        }
        else
        {
            SoundManager.Instance.StopBGM();
        }

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
