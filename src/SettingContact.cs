/*
 * Contact panel with two tabs: a form sent to the server and an email option. Show localizes the
 * labels, pre-fills the email from PlayerPrefs, clears the message and opens tab 0. OnClick_Send
 * validates the fields, disables the send button, saves the email and calls the SendContact API.
 * OnResult re-enables the button, then either shows a toast and closes the box on success or shows
 * a retry popup otherwise.
 */
using UnityEngine;

public class SettingContact : MonoBehaviour, iWWWResult
{
	public UILabel title;
	public UILabel[] tabLabel;
	public UIButton[] tabButton;
	public UISprite[] tabSprite;
	public GameObject[] tabContent;
	public UILabel email;
	public UILabel content;
	public UILabel emailText;
	public UILabel contentText;
	public UILabel sendButtonLabel;
	public UIButton sendButton;
	public UILabel sendEmailContent;
	public UILabel sendEmailLabel;
    public UIInput inputEmail;
    public UIInput inputContent;

    public void Show()
    {
        Util.SetTitleFont(title);
        title.text = Locale.Text("문의하기");

        tabLabel[0].text = Locale.Text("문의 작성");
        tabLabel[1].text = Locale.Text("이메일 발송");
        email.text = string.Format("{0}:", Locale.Text("이메일 주소"));
        content.text = string.Format("{0}:", Locale.Text("내용"));
        sendButtonLabel.text = Locale.Text("문의 전송하기");
        sendEmailLabel.text = Locale.Text("이메일 작성");

		sendEmailContent.text = Locale.Text("이메일 전송은 모바일 환경에서 문의 작성이 어려우실 경우 이용하시길 바라며, 아래의 메일 주소로 보내주시거나, 이메일 작성 버튼을 클릭하셔서 문의 내용을 작성해주시기 바랍니다.\r\n\r\n메일 주소: support@mail.example ");

        // The labels are what OnClick_Send reads, and the inputs are filled with the same values
        // so the form and validation start in step.
        emailText.text = PlayerPrefs.GetString("EMail");
        inputEmail.value = PlayerPrefs.GetString("EMail");
        contentText.text = string.Empty;
        inputContent.value = string.Empty;

		ShowTab(0);
    }

	/// <summary>
	/// Loops over tabButton, so tabContent and tabSprite need at least as many entries. Copying the
	/// sprite name into normalSprite keeps the button from restoring the old tab image.
	/// </summary>
	private void ShowTab(int index)
	{
		for (int i = 0; i < tabButton.Length; i++)
		{
			if (i == index)
			{
			    tabContent[i].SetActive(true);
				tabSprite[i].spriteName = "tab_on";
			}
			else
			{
				tabContent[i].SetActive(false);
				tabSprite[i].spriteName = "tab_off"; 
			}

			tabButton[i].normalSprite = tabSprite[i].spriteName;
		}
	}

    public void OnClick_Tab1()
    {
        SoundManager.PlayButtonClick();

		ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        SoundManager.PlayButtonClick();

		ShowTab(1);
    }

    public void OnClick_Send()
    {
        SoundManager.PlayButtonClick();

		// The email must be non-empty and contain "@". It is checked before the content, so when
		// both are missing only the email message appears.
		if (emailText.text == string.Empty || !emailText.text.Contains("@"))
        {
		    Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("이메일 주소를 입력해주세요."), 0, 2.3f);
		}
        else if (contentText.text == string.Empty)
        {
		    Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("문의 내용을 작성해주세요."), 0, 2.3f);
		}
        else
		{
            // Stays disabled until OnResult, which blocks repeat sends while a request is pending.
            sendButton.isEnabled = false;
			
            Sysanex.RequestContactClass info = new Sysanex.RequestContactClass();
            info.userID = DataManager.Instance.GetUserID();
            info.email = emailText.text;
            info.contact = contentText.text;
			
		    // Saved before the result is known, so the address is pre-filled next time even if
		    // sending fails.
		    PlayerPrefs.SetString("EMail", emailText.text);
		
		    WWWManager.Instance.CallServerAPI((iWWWResult)this, eServerAPIType.SendContact, info.ToJson());
        }
    }

    public void OnClick_SendEmail()
    {
        SoundManager.PlayButtonClick();

        // Builds a mailto link whose subject is two localized strings joined by a space, and hands
        // it to the device.
        string url = string.Format("mailto:support@mail.example?subject={0} {1}", Locale.Text("모두의알피지"), Locale.Text("문의"));
        Application.OpenURL(url);
    }

	public void OnResult(eServerAPIType apiType, eServerResult result, object data)
	{
		if (apiType == eServerAPIType.SendContact)
		{
		    if (result == eServerResult.Success) 
            {
		        Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("문의가 발송되었습니다."), 0, 2.3f);

				MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
		    }
            else 
            {
                SystemPopupManager.Instance.Show(Sysanex.eSystemPopupType.RetryConnectToServer, string.Empty, string.Empty, string.Empty, string.Empty);
		    }

            // Re-enabled on both success and failure.
            sendButton.isEnabled = true;
        }
	}
}
