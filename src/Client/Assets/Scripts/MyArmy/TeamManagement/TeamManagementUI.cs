/*
 * Top-level team formation screen. Init sets up the Position singleton with this UI before the
 * hero list, then shows the title and the team battle power. Apply checks Position.CanApply,
 * commits the formation, restarts stage play, returns to the army view, completes the
 * HeroFormation mission when it is current, and forces a save. Hide stops the position effect and
 * closes the Hero menu.
 */
using UnityEngine;

public class TeamManagementUI : MonoBehaviour 
{
    public UILabel battlePower;    
    public GameObject applyFrame;
    public UILabel title;
    
    public void Init()
    {
        SingletonMono_Destroyable<Position>.Instance.Init(this);
        SingletonMono_Destroyable<TeamManagementHeroList>.Instance.Init();

        title.text = Locale.Text("팀 편성");

        UpdateBattlePower();
    }

    public void OnClick_Close()
    {
        SoundManager.PlayButtonClick();

        Hide();
    }

    public void OnClick_Apply()
    {
        SoundManager.PlayButtonClick();

        // When CanApply fails, only a toast is shown and nothing else changes.
        if (SingletonMono_Destroyable<Position>.Instance.CanApply() == false)
        {
            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("한 명이상 배치를 해야합니다."));
        }
        else
        {
            SingletonMono_Destroyable<Position>.Instance.Apply();

            SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("팀 편성이 적용되었습니다."));

            SingletonMono_Destroyable<HeroUI>.Instance.ResetAutoLevelUp();

            // Below stage 100 the argument is 5; otherwise it is ceil(5*stage/100) clamped to
            // 0..200. For example, stage 250 gives ceil(12.5)=13, and stage 5000 gives 250, which
            // is clamped to 200.
            if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() < 100)
            {
                SingletonMono_Destroyable<GameManager>.Instance.StartPrevMaxStage(5);
            }
            else
            {
                SingletonMono_Destroyable<GameManager>.Instance.StartPrevMaxStage(Mathf.Clamp(Mathf.CeilToInt(5 * SingletonMono_Destroyable<GameManager>.Instance.GetCurrentStage() / 100.0f), 0, 200));
            }

            SingletonMono_Destroyable<WorldMap>.Instance.MoveToMyArmy();
            SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Hero, true);

            // Applying the formation completes the HeroFormation mission and removes its pointer
            // arrow.
            if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroFormation)
            {
                SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
                SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission();
            }

            SingletonMono_Destroyable<HeroUI>.Instance.ResetSelectHero();

            // The save is forced right away so the new formation is stored.
            Singleton<DataManager>.Instance.ForceSaveData(false);
        }         
    }

    public void UpdateBattlePower()
    {
        battlePower.text = string.Format("* {0}: {1}", Locale.Text("팀 전투력"), SingletonMono_Destroyable<Position>.Instance.GetBattlePower().ToNumberFormat());
    }

    public void ShowQuestArrow()
    {
        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroFormation)
        {
            SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(applyFrame,300);
        }
    }

    public bool IsShow()
    {
        return this.gameObject.activeSelf;
    }

    public void Hide()
    {
        SingletonMono_Destroyable<Position>.Instance.StopActiveEffect();

        SingletonMono_Destroyable<MainMenu>.Instance.ShowMenu(eMainManu.Hero, false);
    }
    
}
