/*
 * OK dialog: Show sets the message and the localized OK label.
 */
using UnityEngine;

public class SimpleOK : MonoBehaviour
{
	public UILabel message;

	public UILabel ok;	

	public void Show(string message)
	{
		this.message.text = message;
		ok.text = Locale.Text("확인");
	}
}
