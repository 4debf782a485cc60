/*
 * Drives the on-screen mission bar. It caches the user's current mission from DataManager, shows
 * that mission's icon and title, points the main menu arrow at the menu the mission needs, and
 * pulses the icon every frame. UpdateInfo is the only place currentMission is read from data, so
 * Init, SetCompleteCurrentMission and the other methods act on whatever that call last cached.
 * Completing a mission sets its flag, then re-runs UpdateInfo and ShowQuestGuide after short
 * Invoke delays. A click on a completed mission opens a Mission message box, and its answer comes
 * back through OnResult.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : SingletonMono_Destroyable<MissionManager>, iMessageBox
{
    public UISprite icon;
    public UILabel title;
    /// <summary>
    /// Evaluated each frame on an input from 0 to 1 to give v, the pulse strength, which is used as
    /// alpha or as extra scale.
    /// </summary>
    public AnimationCurve curve;
    public GameObject main;

    private MissionInfo currentMission;

    /// <summary>
    /// When true, the curve is played backward, so the pulse rises during one period and falls
    /// during the next.
    /// </summary>
    private bool inverseEffect = false;
    /// <summary>
    /// Seconds elapsed in the current half of the pulse, clamped to time. It is reset to 0 whenever
    /// the direction flips or UpdateInfo rebuilds the bar.
    /// </summary>
    private float sumTime = 0.0f;
    private const float ANI_TIME = 0.5f;
    private const float SCALE_ANI_TIME = 0.4f;
    private float v = 0;
    /// <summary>
    /// Length of one pulse half. It is SCALE_ANI_TIME for a completed mission and ANI_TIME
    /// otherwise, and it is chosen again each frame.
    /// </summary>
    private float time = 0;

    /// <summary>
    /// UpdateInfo must run first so that ShowQuestGuide and the null check see the freshly loaded
    /// mission. When no mission is left, the daily quest alarm UI is shown instead of the bar.
    /// </summary>
    public void Init()
    {
        UpdateInfo();
        ShowQuestGuide();
        if (currentMission != null)
            main.SetActive(true);
        else
            SingletonMono_Destroyable<DailyQuestAlramUI>.Instance.Show();
    }

    public void Hide()
    {
        main.SetActive(false);
    }

    void Update()
    {
        if (currentMission == null)
            return;

        // Pausing freezes the pulse at its current value rather than resetting it.
        if (SingletonMono_Destroyable<GameManager>.Instance.IsPause())
            return;

        if (currentMission.completed)
        {
            time = SCALE_ANI_TIME;
        }
        else
        {
            time = ANI_TIME;
        }

        if (!inverseEffect)
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0.0f, time);
            // Forward half: with time 0.5 and sumTime 0.25, v = curve(0.5).
            v = curve.Evaluate(sumTime / time);
        }
        else
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0.0f, time);
            // The backward half reads the curve from 1 down to 0. With time 0.4 and sumTime 0.1,
            // it evaluates curve(0.75).
            v = curve.Evaluate((time - sumTime) / time);
        }
        if (currentMission.completed)
        {
            // A completed mission's icon grows by up to 10%: v = 1 gives scale 1.1, and v = 0
            // leaves it at 1.
            float scale = 1.0f + (v * 0.1f);
            icon.transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            // An open mission's icon fades instead, with its alpha taken straight from v.
            icon.color = new Color(1, 1, 1, v);
        }
        // Because sumTime is clamped to time, this condition is met exactly at the end of each
        // half, where the direction flips.
        if (sumTime >= time)
        {
            inverseEffect = !inverseEffect;
            sumTime = 0.0f;
        }
    }

    /// <summary>
    /// Reloads currentMission and rebuilds the bar from it. The animation state is reset in both
    /// branches, so each display starts its pulse from the beginning.
    /// </summary>
    public void UpdateInfo()
    {
        currentMission = Singleton<DataManager>.Instance.userData.missionData.GetCurrentMission();
        if (currentMission == null)
        {
            // With no mission left, both the selection arrow and the whole bar are hidden.
            SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
            HideMissionBar();
        }
        else
        {
            if (currentMission.completed)
            {
                SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
                // Full white undoes any fade left by the open-mission pulse, since a completed
                // mission's icon only scales.
                icon.color = Color.white;
                icon.spriteName = "quest_reward";
                icon.width = 19;
                icon.height = 33;
                inverseEffect = false;
                sumTime = 0;
                icon.transform.localScale = Vector3.one;
                // The title becomes the localized completion tag in brackets followed by the
                // mission title. The layout refreshes below let anchored widgets follow the new
                // text width and icon size.
                title.text = "[" + Locale.Text("완료") + "] " + currentMission.GetTitle();
                title.UpdateNGUIText();
                title.UpdateAnchors();
                icon.UpdateAnchors();
            }
            else
            {
                icon.spriteName = "quest";
                icon.width = 14;
                icon.height = 34;
                inverseEffect = false;
                sumTime = 0;
                icon.transform.localScale = Vector3.one;
                title.text = currentMission.GetTitle();
                // HeroPromote counts as done at once when any character has a grade above 1.
                // SetCompleteCurrentMission then schedules another UpdateInfo, so this call
                // returns without showing an arrow.
                if (currentMission.GetMissionID() == eMissionID.HeroPromote)
                {
                    List<UserCharacterInfo> list = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllCharacterList();
                    for (int i = 0; i < list.Count; i++)
                    {
                        UserCharacterInfo userCharacterInfo = list[i];
                        if (userCharacterInfo.grade > 1)
                        {
                            SetCompleteCurrentMission();
                            return;
                        }
                    }
                }
                if (currentMission.GetMissionID() == eMissionID.BeginnerPvP)
                {
                    // BeginnerPvP is likewise completed at once when the cleared real max stage
                    // level is 300 or more.
                    if (Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() >= 300)
                    {
                        SetCompleteCurrentMission();
                        return;
                    }
                }

                // Points the main menu arrow at the menu where each open mission is done. IDs not
                // listed get no arrow. OnClick_Item opens the same menus for the same groups of
                // IDs.
                switch (currentMission.GetMissionID())
                {
                    case eMissionID.QuestOpen:
                    case eMissionID.SetQuestAuto:
                    case eMissionID.ReQuestOpen:
                    case eMissionID.ReSetQuestAuto:
                        SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Quest);
                        break;
                    case eMissionID.HeroLevelUp:
                    case eMissionID.Rebirth:
                    case eMissionID.HeroReinforce:
                    case eMissionID.HeroSkillLevelUp:
                    case eMissionID.HeroPromote:
                    case eMissionID.HeroPurchase:
                    case eMissionID.HeroFormation:
                    case eMissionID.HeroAutoLevelUp:
                        SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Hero);
                        break;
                    case eMissionID.AutoEquipItem:
                    case eMissionID.RuneEquip:
                    case eMissionID.ItemExtract:
                    case eMissionID.ItemReinforce:
                        SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Inventory);
                        break;
                    case eMissionID.DungeonClear:
                    case eMissionID.BeginnerPvP:
                        SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.PvP);
                        break;
                    case eMissionID.ArtifactPurchase:
                    case eMissionID.ArtifactAllocate:
                        SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Artifact);
                        break;
                    case eMissionID.FreeGameSpeedUse:
                        SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Store);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// callByTouch is not read. A QuestOpen mission always shows the QuestOpen1 guide here,
    /// whatever its completed flag, and every other mission falls through to the parameterless
    /// overload.
    /// </summary>
    public void ShowQuestGuide(bool callByTouch)
    {
        if (currentMission == null)
            return;
        if (currentMission.GetMissionID() == eMissionID.QuestOpen)
        {
            SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.QuestOpen1);
        }
        else
        {
            ShowQuestGuide();
        }
    }

    /// <summary>
    /// Shows the guide step that matches the mission ID and its completed flag. Missions not listed
    /// in either switch show no guide.
    /// </summary>
    public void ShowQuestGuide()
    {
        if (currentMission == null)
            return;
        if (currentMission.completed)
        {
            switch (currentMission.GetMissionID())
            {
                case eMissionID.QuestOpen:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.QuestOpenComplete1);
                    break;
                case eMissionID.SetQuestAuto:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.AutoQuestComplete1);
                    break;
                case eMissionID.HeroLevelUp:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.HeroLevelUpComplete1);
                    break;
            }
        }
        else
        {
            switch (currentMission.GetMissionID())
            {
                case eMissionID.QuestOpen:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.Welcome1);
                    break;
                case eMissionID.SetQuestAuto:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.AutoQuest1);
                    break;
                case eMissionID.HeroLevelUp:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.HeroLevelUp1);
                    break;
                case eMissionID.StageClear:
                    SingletonMono_Destroyable<GuideManager>.Instance.Show(eGuideStep.StageClear1);
                    break;
            }
        }
    }

    /// <summary>
    /// Clicks are ignored while the character inventory is open. A completed mission opens a
    /// Mission message box with this object as the receiver, so the answer arrives in OnResult. An
    /// open mission shows its guide and opens the related menu.
    /// </summary>
    public void OnClick_Item()
    {
        if (SingletonMono_Destroyable<CharacterInventoryUI>.Instance.IsShow())
            return;
        SoundManager.PlayButtonClick();

        if (currentMission.completed)
        {
            SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.Mission);
        }
        else
        {
            ShowQuestGuide(true);
            switch (currentMission.GetMissionID())
            {
                case eMissionID.QuestOpen:
                case eMissionID.SetQuestAuto:
                case eMissionID.ReQuestOpen:
                case eMissionID.ReSetQuestAuto:
                    SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Quest, false);
                    break;
                case eMissionID.HeroLevelUp:
                case eMissionID.Rebirth:
                case eMissionID.HeroReinforce:
                case eMissionID.HeroSkillLevelUp:
                case eMissionID.HeroPromote:
                case eMissionID.HeroPurchase:
                case eMissionID.HeroFormation:
                case eMissionID.HeroAutoLevelUp:
                    SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Hero, false);
                    break;
                case eMissionID.AutoEquipItem:
                case eMissionID.RuneEquip:
                case eMissionID.ItemExtract:
                case eMissionID.ItemReinforce:
                    SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Inventory, false);
                    break;
                case eMissionID.DungeonClear:
                case eMissionID.BeginnerPvP:
                    SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.PvP, false);
                    break;
                case eMissionID.ArtifactPurchase:
                case eMissionID.ArtifactAllocate:
                    SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Artifact, false);
                    break;
                case eMissionID.FreeGameSpeedUse:
                    SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Store, false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns eMissionID.Max as a sentinel both when there is no mission and when the cached
    /// mission is completed, so callers only ever see the ID of an open mission.
    /// </summary>
    public eMissionID GetCurrentMissionID()
    {
        if (currentMission != null)
        {
            if (currentMission.completed == false)
                return currentMission.GetMissionID();
        }
        return eMissionID.Max;
    }

    /// <summary>
    /// Marks the cached mission completed in place and optionally shows a toast. It then refreshes
    /// the bar after 0.1 s and shows the guide after 0.3 s, so the guide runs after the refresh and
    /// sees the completed state.
    /// </summary>
    public void SetCompleteCurrentMission(bool showToolTip = true)
    {
        currentMission.completed = true;
        if (showToolTip)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("미션을 완료했습니다. 보상을 받으세요."), 0, 2.3f);
        }
        Invoke("UpdateInfo", 0.1f);
        Invoke("ShowQuestGuide", 0.3f);
    }

    /// <summary>
    /// True only when the last UpdateInfo found no current mission.
    /// </summary>
    public bool CompletedAllMission()
    {
        if (currentMission == null)
            return true;
        return false;
    }

    public void HideMissionBar()
    {
        main.SetActive(false);
    }

    /// <summary>
    /// Message box callback. GetCurrentMissionID gives Max for a completed mission, so the guide is
    /// shown again after 0.5 s only when the cached mission is an open SetQuestAuto or HeroLevelUp
    /// mission.
    /// </summary>
    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.Mission)
        {
            switch (GetCurrentMissionID())
            {
                case eMissionID.SetQuestAuto:
                    Invoke("ShowQuestGuide", 0.5f);
                    break;
                case eMissionID.HeroLevelUp:
                    Invoke("ShowQuestGuide", 0.5f);
                    break;
            }
        }
    }
}
