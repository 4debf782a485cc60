/*
 * Shows an attendance-reward prompt with a blinking icon and opens the reward message box when
 * tapped. Update first checks that the game is initialized and unpaused, every mission is
 * complete, a reward is still claimable, and no reward box, review or research popup is open. Only
 * then does it count time, showing the prompt every 300 seconds and blinking the icon while it is
 * visible.
 */
using UnityEngine;
using CodeStage;

public class AttendanceUI : SingletonMono_Destroyable<AttendanceUI>, iMessageBox
{
    public UISprite icon;
    public UILabel title;

    public AnimationCurve curve;

    public GameObject main;

    #region value

    bool inverseEffect = false;
    float sumTime = 0f;
    const float ANI_TIME = 0.5f;
    private const float SCALE_ANI_TIME = 0.4f;

    float v = 0;
    float time = 0;

    float sumTimeForPopup = 0f;

    #endregion

    public void Show()
    {
        if (MissionManager.Instance.CompletedAllMission() == false) return;

        if (ReviewUI.Instance.IsShow() == true) return;
        if (CompleteResearchUI.Instance.IsShow() == true) return;
        
        main.SetActive(true);
        UpdateInfo();
    }
    public void Hide()
    {
        main.SetActive(false);
    }
    public bool IsShow()
    {
        return main.activeSelf;
    }

    void Update()
    {
        if (GameManager.inited == false)
            return;

        if (GameManager.Instance.IsPause() == true)
        {
            return;
        }

        if (MissionManager.Instance.CompletedAllMission() == false) return;

        if (SystemPopupManager.Instance.canAttandanceReward == false)
        {
            if (IsShow() == true)
                Hide();
            return;
        }

        // Time only accumulates while all these checks pass, so the 300 seconds count only
        // unpaused, unobstructed time.
        if (MessageBoxManager.Instance.IsShowMessageBox(eMessageBoxType.AttendanceReward) == true)
            return;

        if (ReviewUI.Instance.IsShow() == true) return;
        if (CompleteResearchUI.Instance.IsShow() == true) return;
        
        if (sumTimeForPopup < 300)
        {
            sumTimeForPopup += Time.deltaTime;
        }
        else
        {
            sumTimeForPopup = 0;
            Show();
        }

        if (main.activeSelf == false) return;

        time = ANI_TIME;
        // Icon alpha follows the curve forward over 0.5 seconds, then backward over the next 0.5,
        // and repeats, giving a ping-pong blink.
        if (inverseEffect == false)
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, time);
            v = curve.Evaluate(sumTime / time);
        }
        else
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, time);
            v = curve.Evaluate((time - sumTime) / time);
        }

        this.icon.color = new Color(1, 1, 1, v);
        if (sumTime >= time)
        {
            inverseEffect = !inverseEffect;
            sumTime = 0;
        }
    }

    public void UpdateInfo()
    {
        this.icon.spriteName = "quest";
        this.icon.width = 14;
        this.icon.height = 34;

        // Restarts the blink from the start of the curve each time the prompt is shown.
        inverseEffect = false;
        sumTime = 0;
        this.icon.transform.localScale = Vector3.one;
        this.title.text = Locale.Text("출석 보상을 받으세요.");

    }
    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.AttendanceReward);
        Hide();
        // Restarts the 300-second wait so the prompt does not come back right after being
        // dismissed.
        sumTimeForPopup = 0;
    }

    #region iMessageBox

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }

    #endregion
}
