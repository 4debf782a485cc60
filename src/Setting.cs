/*
 * Main settings menu. Show labels eleven buttons, choosing the first button's text and the credit
 * entry's visibility by whether the current language is Korean, and disables the push button. Most
 * handlers play the click sound and open the matching message box with this as the receiver.
 * Review opens the store URL, and achievements and ranking go through GPGSManager. OnResult is
 * empty, so no message box result is acted on here.
 */
using UnityEngine;

public class Setting : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UIButton gameSetting;
    public UIButton push;
    /// <summary>
    /// Fixed order: 0 notice, 1 performance, 2 game, 3 sound, 4 push, 5 contact, 6 review, 7
    /// account, 8 language, 9 achievements, 10 ranking. Show needs at least eleven labels.
    /// </summary>
    public UILabel[] buttonLabel;
	public GameObject credit;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("설정");

        // For Korean, the first label is set directly rather than through Locale, and credit is
        // hidden. For any other language, the localized notice text is used and credit is shown.
        if (Locale.Instance.GetCurrentSupportLanguage() == Sysanex.eSupportLanguage.Korean)
        {
            buttonLabel[0].text = "공식 카페"; // 한국인 경우 직접 카페로
			credit.SetActive(false);
        }
        else
        {
            buttonLabel[0].text = Locale.Text("공지사항");
			credit.SetActive(true);
        }
        
        buttonLabel[1].text = Locale.Text("성능");
        buttonLabel[2].text = Locale.Text("게임 설정");
        buttonLabel[3].text = Locale.Text("사운드");
        buttonLabel[4].text = Locale.Text("푸시 알림");
        buttonLabel[5].text = Locale.Text("문의");
        buttonLabel[6].text = Locale.Text("리뷰");
        buttonLabel[7].text = Locale.Text("계정 설정");
        buttonLabel[8].text = Locale.Text("언어 설정");
        buttonLabel[9].text = Locale.Text("업적");
        buttonLabel[10].text = Locale.Text("랭킹");

        // Disabled on every Show.
        push.isEnabled = false;
    }

    public void OnClick_Notice()
    {
        SoundManager.PlayButtonClick();

		// For Korean, the patch info URL opens through Application.OpenURL. For other languages,
		// it is passed into a Notice message box instead.
		if (Locale.Instance.GetCurrentSupportLanguage() == Sysanex.eSupportLanguage.Korean)
		{
			Application.OpenURL(DataManager.GetPatchInfoURL(false));
		}
		else
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.Notice, DataManager.GetPatchInfoURL(false));
		}
    }

    public void OnClick_Performance()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingPerformance);
    }

    public void OnClick_SettingGame()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingGame);
    }

    public void OnClick_Sound()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingSound);
    }

    public void OnClick_Push()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingPush);
    }

    public void OnClick_Contact()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingContact);
    }

    public void OnClick_Review()
    {
        SoundManager.PlayButtonClick();

        Application.OpenURL(Global.APP_STORE_URL);
    }

    public void OnClick_Account()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingAccount);
    }

    public void OnClick_Language()
    {
        SoundManager.PlayButtonClick();

        MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingLanguage);
    }

    public void OnClick_Archivement()
    {
		// Called with 320 right before the GPGSManager call. SettingAccount makes the same call
		// before its login and logout.
		UIManager.Instance.SetDontPause(320f);
		
        SoundManager.PlayButtonClick();

        GPGSManager.Instance.ShowArchivement();
    }

    public void OnClick_Ranking()
    {
		UIManager.Instance.SetDontPause(320f);
		
        SoundManager.PlayButtonClick();

        GPGSManager.Instance.ShowLeaderBoard();
    }

    public void OnClick_Coupon()
    {
        SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.SettingCoupon); 
    }

	public void OnClick_Credit()
	{
        SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.Credit);
	}

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
