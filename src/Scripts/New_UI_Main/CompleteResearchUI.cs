/*
 * Shows a banner saying guild research is done, with an icon that pulses while the banner is
 * visible. Show and Update both hold back unless all missions are complete and neither the review
 * nor the attendance UI is open. Clicking the banner hides it, sets a PlayerPrefs flag for the
 * guild research tab, opens the world map and enters the guild.
 */
using UnityEngine;

using Sysanex;

public class CompleteResearchUI : SingletonMono_Destroyable<CompleteResearchUI>, iMessageBox
{
    public UISprite icon;

    public UILabel title;

    public AnimationCurve curve;

    public GameObject main;

    bool inverseEffect;
    float sumTime;

    const float ANI_TIME = 0.5f;

    const float SCALE_ANI_TIME = 0.4f;

    float v;
    float time;

    public void Show()
    {
        // A banner that is already visible is left alone, so its animation is not restarted.
        if(IsShow())
        {
            return;
        }

        if(SingletonMono_Destroyable<MissionManager>.Instance.CompletedAllMission() == false)
        {
            return;
        }
        if (SingletonMono_Destroyable<ReviewUI>.Instance.IsShow())
        {
            return;
        }
        if(SingletonMono_Destroyable<AttendanceUI>.Instance.IsShow())
        {
            return;
        }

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

    float sumTimeForPopup = 0;
    void Update()
    {
        if (GameManager.inited == false)
            return;
        if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
            return;
        if (SingletonMono_Destroyable<MissionManager>.Instance.CompletedAllMission() == false)
            return;
        if (SingletonMono_Destroyable<ReviewUI>.Instance.IsShow())
            return;
        if (SingletonMono_Destroyable<AttendanceUI>.Instance.IsShow())
            return;

        // The pulse only runs for players in a guild.
        if(Singleton<DataManager>.Instance.userData.userGuildData.IsJoinedGuild() == false)
        {
            return;
        }
        
        if(main.activeSelf == false)
        {
            return;
        }

        // Each pass lasts ANI_TIME. The forward pass evaluates curve 0→1 and the inverse pass 1→0,
        // so 0.25 s into an inverse pass gives curve(0.5). Alpha thus swings back and forth.
        time = ANI_TIME;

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
        icon.color = new Color(1.0f, 1.0f, 1.0f, v);

        if (sumTime >= time)
        {
            inverseEffect = !inverseEffect;
            sumTime = 0;
        }
    }

    public void UpdateInfo()
    {
        icon.spriteName = "quest";
        icon.width = 14;
        icon.height = 34;

        // Restarts the pulse at the beginning of a forward pass.
        inverseEffect = false;
        sumTime = 0;
        icon.transform.localScale = Vector3.one;
        title.text = Locale.Text("길드 연구를 완료했습니다.");
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();

        Hide();

        sumTimeForPopup = 0;
        // Set before entering the guild.
        PlayerPrefs.SetInt("GuildMenuResearchTab", 1);
        SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.WorldMap, false);
        SingletonMono_Destroyable<WorldMap>.Instance.EnterGuild(2);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
