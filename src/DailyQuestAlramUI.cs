/*
 * Shows a small alert once every mission is complete and pulses its icon's alpha while it is
 * visible. Show and Update both hide it whenever missions are incomplete or the review, attendance
 * or completed-research window is open. Update runs each frame once the game is inited and
 * unpaused. It steps a 0.5 s timer through the animation curve, first forward and then backward,
 * and flips direction at each end. UpdateInfo resets the icon sprite, size and timer.
 */
using LitJson;
using Sysanex;
using UnityEngine;

public class DailyQuestAlramUI : SingletonMono_Destroyable<DailyQuestAlramUI>, iMessageBox
{
    public UISprite icon;
    public UILabel title;

    public AnimationCurve curve;

    public GameObject main;

    private bool inverseEffect;
    private float sumTime;
    private const float ANI_TIME = 0.5f;
    private const float SCALE_ANI_TIME = 0.4f;
    private float v;
    private float time;
    private float sumTimeForPopup;    

    public void Show()
    {
        if (IsShow())
            return;

        // UpdateInfo still runs after Hide, so the icon and timer are reset even when the alert
        // stays hidden.
        if (!SingletonMono_Destroyable<MissionManager>.Instance.CompletedAllMission() || SingletonMono_Destroyable<ReviewUI>.Instance.IsShow() || SingletonMono_Destroyable<AttendanceUI>.Instance.IsShow() || SingletonMono_Destroyable<CompleteResearchUI>.Instance.IsShow())
        {
            Hide();
        }
        else
        {
            main.SetActive(true);
        }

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

    private void Update()
    {                
        if (!GameManager.inited)
            return;

        if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
            return;

        if (!SingletonMono_Destroyable<MissionManager>.Instance.CompletedAllMission() || SingletonMono_Destroyable<ReviewUI>.Instance.IsShow() || SingletonMono_Destroyable<AttendanceUI>.Instance.IsShow() || SingletonMono_Destroyable<CompleteResearchUI>.Instance.IsShow())
        {
            Hide();
            return;
        }

        if (!main.activeSelf)
            return;

        time = ANI_TIME;

        if (!inverseEffect)
        {
            // For example, at sumTime 0.1 s the forward pass samples curve(0.2), while the reverse
            // pass samples curve(0.8).
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, time);
            v = curve.Evaluate(sumTime / time);
        }
        else
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, time);
            v = curve.Evaluate((time - sumTime) / time);
        }
        icon.color = new Color(1, 1, 1, v);

        // The clamp caps sumTime at time, so the direction flips exactly at the end of each pass
        // and the timer restarts from zero.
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
        // Resetting here makes each show start the fade from the curve's starting value.
        this.inverseEffect = false;
        this.sumTime = 0f;
        this.icon.transform.localScale = Vector3.one;
        this.title.text = Locale.Text("길드 연구를 완료했습니다.");
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();
        this.Hide();        
    }

    #region iMessageBox

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {

    }
    #endregion
}
