/*
 * Represents one formation slot: it shows the assigned hero's portrait, job icon, reinforce and
 * level, and pulses a border while the slot waits for a hero. A tap on a pulsing slot takes the
 * hero selected in TeamManagementHeroList, passes it to Position.SetEmptyPosition and shows it
 * here. A tap on a slot that is not pulsing empties it. Init must run first so the slot knows its
 * position, and Apply later copies that position onto the hero.
 */
using Sysanex;
using UnityEngine;

public class PositionItem : MonoBehaviour
{
    public UISprite activeBorder;
    public UISprite icon;
    public UILabel reinforce;
    public UILabel level;
    public AnimationCurve curve;

    public GameObject jobContainer;
    public UISprite jobIcon;

    eUnitPosition position;
    UserCharacterInfo hero;

    bool startActiveEffect = false;
    float playTime = 0.5f;
    float sumTime = 0;
    bool inverse = false;

    public void Init(eUnitPosition position)
    {
        checkForAllocateHero = false;

        this.position = position;

        jobContainer.SetActive(false);
        // Resets the display to the empty state and also clears the hero reference.
        SetHero(null);
    }

    public void SetHero(UserCharacterInfo hero)
    {
        this.hero = hero;

        if (hero == null)
        {
            jobContainer.SetActive(false);
            icon.spriteName = string.Empty;
            reinforce.text = string.Empty;
            level.text = string.Empty;
        }
        else
        {
            jobContainer.SetActive(true);
            jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());

            icon.spriteName = hero.GetPortrait();

            // Only positive reinforce levels are shown: 3 gives "+3", and 0 gives an empty label.
            if (hero.reinforceLevel > 0)
            {
                reinforce.text = string.Format("+{0}", hero.reinforceLevel);
            }
            else
            {
                reinforce.text = string.Empty;
            }
            level.text = string.Format("Lv.{0}", hero.level);
        }
    }

    /// <summary>
    /// Ping-pongs the border alpha. With playTime 0.5, a forward pass evaluates the curve at
    /// sumTime/0.5, so 0.125 gives 0.25. The next pass evaluates it at 1 minus that (0.75), so the
    /// pulse fades back without a jump.
    /// </summary>
    void Update()
    {
        if (startActiveEffect == false) return;

        if (sumTime < playTime)
        {
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, playTime);

            float v = 0;

            if (inverse == false)
            {
                v = curve.Evaluate(sumTime / playTime);
            }
            else
            {
                v = curve.Evaluate(1f - (sumTime / playTime));
            }

            Color c = activeBorder.color;
            c.a = v;
            activeBorder.color = c;
        }
        else
        {
            // The frame that wraps sets no alpha; it only restarts the timer and flips the
            // direction.
            sumTime = 0f;
            inverse = !inverse;
        }
    }

    public void StartActiveEffect()
    {
        sumTime = 0f;
        activeBorder.gameObject.SetActive(true);
        startActiveEffect = true;
        inverse = false;
    }

    public void StopActiveEffect()
    {
        startActiveEffect = false;
        activeBorder.gameObject.SetActive(false);
    }

    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();

        // A pulsing slot means a selected hero is waiting to be placed here.
        if (startActiveEffect)
        {
            // 선택되어있는 자리를 선택했을 경우
            Position.Instance.StopActiveEffect();

            // 선택된 히어로 가져오기
            UserCharacterInfo hero = TeamManagementHeroList.Instance.GetSelectedHero();

            // 목록에선 선택되지 않은 상태로
            TeamManagementHeroList.Instance.SetUnSelect();

            // 해당 포지션에 배치하기
            Position.Instance.SetEmptyPosition(hero);

            // 캐릭터 출력하기
            SetHero(hero);

            // Set only by ShowQuestArrow during the formation mission; after a hero is placed, it
            // asks the team UI to show its quest arrow.
            if (checkForAllocateHero)
            {
                Position.Instance.teamUI.ShowQuestArrow();

            }
        }
        else
        {
            // Tapping a slot that is not pulsing removes its hero.
            SetHero(null);
            StopActiveEffect();
        }

        // Both branches change the lineup, so the list frames and battle power are refreshed
        // either way.
        TeamManagementHeroList.Instance.UpdateActiveFrame();

        Position.Instance.teamUI.UpdateBattlePower();
    }

    public void Apply()
    {
        // An empty slot has no hero to write the position to.
        if (hero == null) return;

        hero.allPosition = position;
    }

    public eUnitPosition GetPosition()
    {
        return position;
    }

    public UserCharacterInfo GetHero()
    {
        return hero;
    }

    public bool IsEmpty()
    {
        if (hero == null) return true;

        return false;
    }

    bool checkForAllocateHero = false;
    public void ShowQuestArrow()
    {
        // Only during the HeroFormation mission: points the arrow at this slot's icon and arms the
        // follow-up in OnClick_Item.
        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroFormation)
        {
            SelectArrow.Instance.DoShow(icon.gameObject, 300);
            checkForAllocateHero = true;
        }
    }

    public void OnClick_JobInfo()
    {
        SoundManager.PlayButtonClick();

        ToolTip.Instance.Show(jobIcon.gameObject, hero.GetJobName(), ePosDirection.Auto, false);
    }
}
