/*
 * Rating request window: Show fills the localized title, the message and the button labels, and
 * OnClick_Review opens Global.APP_STORE_URL.
 */
using UnityEngine;

public class Review : MonoBehaviour
{
	public UILabel title;
	public UILabel content;
	public UILabel cancel;
	public UILabel review;

	//------

	public void Show()
	{
		title.text = Locale.Text("평점 남기기");
		// The four localized sentences are joined with CRLF line breaks into one message.
		content.text = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}",
			Locale.Text("방해해서 미안해요."),
			Locale.Text("혹시 조금만 시간 내셔서 평점 남겨주실 수 있을까요?"),
			Locale.Text("많은 분들이 게임에 함께 할 수 있도록 평점 남겨주시면 감사하겠습니다. ^^"),
			Locale.Text("저희는 더욱 재밌는 게임으로 보답하겠습니다.")
			);
		cancel.text = Locale.Text("다음에..");
		review.text = Locale.Text("평점 남기기");
	}

	//-------------------
	// UI Event

	public void OnClick_Review()
	{
		SoundManager.PlayButtonClick();

		Application.OpenURL(Global.APP_STORE_URL);

		// The message box is closed with Confirm after the URL has been opened.
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
