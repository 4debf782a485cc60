/*
 * Confirm dialog: Show pauses the game, sets the message, and fills the localized cancel and OK
 * labels.
 */
using UnityEngine;

public class SimpleConfirm : MonoBehaviour
{
	public UILabel message;

	public UILabel cancel;
	public UILabel ok;	

	public void Show(string message)
	{
		GameManager.Instance.SetPause(true);
		
		this.message.text = message;

		cancel.text = Locale.Text("취소");
		ok.text = Locale.Text("확인");
	}
}
