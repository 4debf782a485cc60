/*
 * Shows a payment-in-progress notice and pauses the game. The stop button stays disabled until 180
 * seconds, counted with Time.deltaTime, have passed since Show.
 */
using UnityEngine;

public class BillingProgress : MonoBehaviour
{
    public UILabel message;
    public UILabel buttonLabel;
    public UIButton button;

    private float sumTime;

	public void Show()
    {
        GameManager.Instance.SetPause(true, false);

        message.text = string.Format("{0}\r\n{1}", Locale.Text("결재가 진행 중 입니다."), Locale.Text("결제가 정상 종료 될때까지 이창을 닫지 마세요."));
        buttonLabel.text = Locale.Text("중지");

        button.isEnabled = false;

        sumTime = 0;
    }

    private void Update()
    {
        // Once the button is enabled the timer stops; Show resets it.
        if (button.isEnabled )
            return;

        if (sumTime < 180.0f)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            sumTime = 0;
            button.isEnabled = true;
        }
    }
}
