/*
 * Runs the hero encyclopedia window. It has a scrolling grid of AllHeroItem entries with job tabs
 * above it, and a detail panel for the selected hero showing portrait, job, weapon and armor
 * icons, skill list, animated stat figures, a stat polygon and a purchase option. A coroutine
 * builds the grid once, on the first Show; after that, switching tabs only hides entries whose job
 * does not match and selects the first visible one. Selecting an entry goes through SetSelect to
 * ShowHero, which fills the panel at once and adds the skills and graph on timers. Buying is
 * confirmed through a message box that calls back into OnResult, which also advances the
 * hero-purchase mission.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Sysanex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

//-------------------------------------------------------------------------------------------
// AllHeroList
// 모든 영웅의 정보를 볼 수 있는 UI
public class AllHeroList : SingletonMono_Destroyable<AllHeroList>, iMessageBox
{
    private List<AllHeroItem> allHeroList = new List<AllHeroItem>(); // 현재 있는 AllHeroItem들의 리스트
    private List<PoolingObjectInfo> poolingList = new List<PoolingObjectInfo>(); // 풀링을 통해 가져온 AllHeroItem Prefab의 정보가 담겨 있는 리스트

    public GameObject statGraph;
    public UIPanel mainPanel;
    public UIPanel panel;
    public UIGrid grid;

    public UIGrid skillListGrid;

    public UILabel title;

    public UISprite icon;
    public UILabel heroName;
    public UILabel heroWeapon;
    public UISprite heroWeaponIcon;

    public UILabel heroArmor;
    public UIGrid heroArmorGrid;
    public UISprite[] heroArmorIcon;

    public GameObject purchaseObject; // 구입 가능한 영웅인 경우, 구입할 수 있는 UI가 나오도록 하는 오브젝트
    public UILabel purchaseLabel;
    public UILabel purchaseAmount; // 영웅 구입에 필요한 비용

    public UILabel statTitle;
    public UIPolygon statPolygon;
    public Text[] statType;
    public Text[] statValue;

    public UILabel skillTitle;
    public UILabel heroListTitle;

    public AnimationCurve curve;
    public GameObject purchaseFrame;

    public UILabel[] tabLabel;
    public UISprite[] tabBorder;

    /// <summary>
    /// 0 is the all-heroes tab; any index n above 0 stands for job (eUnitJob)(n - 1).
    /// </summary>
    private int currentTabIndex;

    // 오른쪽 주 UI창
    public GameObject main;

    public UISprite jobIcon;

    SpringPanel springPanel;

    /// <summary>
    /// Hero shown in the detail panel; ShowHero skips all work when asked for this same hero again.
    /// </summary>
    private UserCharacterInfo selectedHero;
    private bool inited;
    //--------------------------------------------------------------------
    // Show
    public void Show()
    {
        // Cleared so that the first selection after reopening always redraws the panel, even for
        // the hero shown last time.
        selectedHero = null;

        panel.depth = mainPanel.depth + 1;

        //1.35 패치 - 한글화
        Util.SetTitleFont(title);

        title.text = Locale.Text("영웅 도감");
        purchaseLabel.text = Locale.Text("구입");
        statTitle.text = Locale.Text("- 기본 스텟");
        skillTitle.text = Locale.Text("- 보유 스킬");
        heroListTitle.text = Locale.Text("- 영웅 목록");

        //20.09.30 eStatType로 문자열 체계 정리
        statType[1].text = Util.GetStatName(eStatType.Stamina , true);
        statType[2].text = Util.GetStatName(eStatType.Defence , true);
        statType[3].text = Util.GetStatName(eStatType.MagicDefence , true);

        statType[4].text = Util.GetStatName(eStatType.Haste , true);
        statType[5].text = Util.GetStatName(eStatType.Cooltime , true);
        statType[6].text = Util.GetStatName(eStatType.Tough , true);
        statType[7].text = Util.GetStatName(eStatType.Critical , true);

        SingletonMono_Destroyable<Toast>.Instance.Hide(false);

        //영웅 탭 문자열 채우기
        tabLabel[0].text = Locale.Text("전체");
        // Tab entries 1 to 9 map to eUnitJob values 0 to 8, so tabLabel and tabBorder need at
        // least ten entries.
        for (int i = 0; i < 9; i++)
        {
            tabLabel[i + 1].text = Util.GetJobName((eUnitJob)i);
            tabBorder[i + 1].spriteName = Util.GetJobIcon((eUnitJob)i);
        }

        if (inited == false)
        {
            inited = true;

            //첫 번째로 인덱스인 전체 탭으로 창을 열기
            ShowTab(0 , true);
            // The coroutine reads currentTabIndex, which ShowTab has just set to 0, so the first
            // build loads every hero.
            StartCoroutine("coAddHeroList");
        }
        else
        {
            // On later opens the grid already exists, so only the filter and the selection are
            // redone, for the all tab.
            ShowTab(0, false);
        }
    }

    //지정 index의 탭으로 전환하기
    private void ShowTab(int tabIndex, bool justChange = false)
    {
        currentTabIndex = tabIndex;

        for(int i = 0; i < tabLabel.Length; ++i)
        {
            if(tabIndex == i)
            {
                // The selected tab's label and border get one tint and every other tab gets
                // another, so exactly one tab is marked.
                tabLabel[i].color = Util.ToColor(240, 175, 60);
                tabBorder[i].color = Util.ToColor(240, 175, 60);
            }
            else
            {
                tabLabel[i].color = Util.ToColor(255, 235, 171);
                tabBorder[i].color = Util.ToColor(255, 235, 171);
            }
        }

        // 첫 시작시 AllHeroItem 영역을 채우기 위해 AddHeroList()가 호출되어야 하므로 justChange가 true가 될 경우 return true
        if (justChange == true)
            return;

        UpdateItem();
    }

    // AllHeroItem들을 grid(창 우측 AllHeroItem들이 있는 영역)에 추가한다.
    //
    // 20.09.08 로딩이 느려서 한프레임은 쉬게 함.
    IEnumerator coAddHeroList()
    {
        allHeroList.Clear();

        Util.DestroyChild(grid.gameObject);

        // Waits one frame after destroying the old children before spawning the new ones.
        yield return null;

        //20.09.08 탭 정렬에 따라 리스트 구성하기.
        List<UserCharacterInfo> list = null ;

        //20.09.08 전체 탭의 경우, 모든 영웅 리스트를 가져옴
        if (currentTabIndex == 0) {
            list = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllCharacterList();
        }
        //20.09.08 특정 직업군 탭의 경우, 해당 직업 군의 영웅 리스트를 가져옴.
        else {
            // Tab n loads only heroes of job (eUnitJob)(n - 1); for example, tab 3 loads job 2.
            list = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllCharacterList((eUnitJob)(currentTabIndex - 1));
        }

        for (int i = 0; i < list.Count; i++)
        {
            PoolingObjectInfo poolObejct = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.UI, "AllHeroItem");
            poolObejct.SetParent(grid.transform);

            AllHeroItem all = poolObejct.go.GetComponent<AllHeroItem>();
            all.Init(list[i]);

            // The first hero added is selected through SetSelect, so the panel already shows it by
            // the time the grid is repositioned.
            if (i == 0)
            {
                SetSelect(all);
            }

            allHeroList.Add(all);
            poolingList.Add(poolObejct);
        }

        ResetView();
    }

    // 현재 탭에 해당하는 AllHeroItem만 보이도록 갱신한다.
    private void UpdateItem()
    {
        // Tracks whether a visible entry has been selected yet. If the tab matches no hero,
        // nothing is selected and the panel keeps its previous hero.
        bool first = false;

        for (int i = 0; i < allHeroList.Count; i++)
        {
            AllHeroItem allHero = allHeroList[i];
            allHero.gameObject.SetActive(true);

            // currentTabIndex에 따라 allHeroList 중 보여야 하는 allHero 만 남겨두고 꺼버린다.
            if (currentTabIndex > 0 && allHero.GetHero().GetJob() != (eUnitJob)(currentTabIndex - 1))
                allHero.gameObject.SetActive(false);
            else if (!first)
            {
                first = true;
                SetSelect(allHero);
            }
        }

        ResetView();
    }

    // 영웅 아이템 리스트의 스크롤 UI 정렬을 위한 함수
    private void ResetView()
    {
        grid.Reposition();
        // Returns the scroll panel to its start position and stops any SpringPanel, aiming it at
        // that position, so a running spring does not move the list.
        panel.transform.localPosition = new Vector3(0, -90.6f, 0);
        panel.clipOffset = new Vector2(0, -0.5f);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }

        // The quest arrow is placed half a second later. If another hero is shown before then,
        // ShowHero's CancelInvoke drops this call.
        Invoke("ShowQuestArrow", 0.5f);
    }

    // 영웅 리스트 중 구매되지 않은 영웅을 찾아 구매할 수 있는 UI를 띄운다.
    private void ShowQuestArrow()
    {
        // Points the arrow at the first entry in list order whose hero is not purchased; if every
        // hero is purchased, nothing is shown.
        for (int i = 0; i < allHeroList.Count; i++)
        {
            AllHeroItem allHero = allHeroList[i];

            if (allHero.GetHero().purchased == false)
            {
                allHero.ShowQuestArrow();
                break;
            }
        }
    }

    //-----------------------------------------------------------------
    // ShowHero
    private void ShowHero(UserCharacterInfo hero)
    {
        // Reselecting the hero already shown leaves the panel, timers and graph untouched.
        if (selectedHero == hero)
            return;

        SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();

        ResetGraph();

        // Cancels every pending Invoke on this component, so skills, a graph or a quest arrow
        // queued for the previous hero never land on the new one.
        CancelInvoke();
        selectedHero = hero;

        // Only the attack stat's name depends on the job; the other stat names were set in Show.
        statType[0].text = Util.GetStatName(eStatType.Attack , hero.GetJob() );

        purchaseObject.SetActive(hero.purchased == false);

        icon.spriteName = hero.GetPortrait();
        jobIcon.spriteName = Util.GetJobIcon(hero.GetJob());
        heroName.text = string.Format("{0} - {1}", hero.GetHeroName(), hero.GetJobName());

        heroWeapon.text = string.Format("{0}: {1}", Locale.Text("주무기"), Util.GetWeaponString(hero.GetJob()));
        heroArmor.text = string.Format("{0}: {1}", Locale.Text("방어구"), Util.GetArmorString(hero.GetJob()));
        heroWeaponIcon.spriteName = Util.GetWeaponIcon(hero.GetJob());
        // Keeps the button's normal sprite equal to the new icon, so the button shows it when it
        // returns to its normal state.
        heroWeaponIcon.GetComponent<UIButton>().normalSprite = heroWeaponIcon.spriteName;

        eArmorType armor = Util.GetArmorType(hero.GetJob());

        // Shows the first N armor icons, where N is the armor type's numeric value; for example, a
        // value of 2 shows icons 0 and 1 and hides 2 and 3.
        for (int i = 1; i < 5; i++)
        {
            if (i <= (int)armor)
            {
                heroArmorIcon[i - 1].gameObject.SetActive(true);
            }
            else
            {
                heroArmorIcon[i - 1].gameObject.SetActive(false);
            }
        }

        heroArmorGrid.Reposition();

        purchaseAmount.text = hero.GetAmountForPurchase().ToString();

        // Old skill entries are destroyed now; the new ones are added 0.1 s later, and the graph
        // animates in after 0.25 s.
        Util.DestroyChild(skillListGrid.gameObject);
        Invoke("AddSkill", 0.1f);

        Invoke("ShowGraph", 0.25f);


        // During the hero-purchase mission, the arrow points at the purchase frame for an unbought
        // hero. When this hero is already owned, it points at the next unbought hero in the list.
        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase)
        {
            if (hero.purchased == false)
            {
                SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(purchaseFrame, 3000);
            }
            else
            {
                ShowQuestArrow();
            }
        }

        // 간지를 위해 타이머로 처리
    }

    // 중앙 하단에 보유 스킬 목록을 모두 출력
    private void AddSkill()
    {
        // Skill entries are created as new objects rather than taken from the pool, and each list
        // entry is cast to SkillData.
        List<SkillDataClass> skillList = selectedHero.GetAllSkillList();

        for (int i = 0; i < skillList.Count; i++)
        {
            SkillData skillData = (SkillData)skillList[i];

            GameObject clone = Util.CreateGameObject(eGamePrefabType.UI, "SkillItem");
            clone.transform.SetParent(skillListGrid.transform);
            // Scale and position are reset after SetParent so each item matches the grid's scale
            // before Reposition lays the items out.
            clone.transform.localScale = new Vector3(1, 1, 1);
            clone.transform.localPosition = Vector3.zero;

            SkillItem item = clone.GetComponent<SkillItem>();
            item.Init(skillData);
        }
        skillListGrid.Reposition();
    }
    IEnumerator ieUpdateGraph;
    // 각 스텟에 대한 그래프를 그린다.
    private void ShowGraph()
    {
        // On a 1440 by 2960 screen, the graph is moved to a fixed local y before it is shown.
        if (Screen.width == 1440 && Screen.height == 2960)
        {
            RectTransform rt = statGraph.GetComponent<RectTransform>();
            Vector3 pos = statGraph.transform.localPosition;
            pos.y = -377.1f;
            statGraph.transform.localPosition = pos;
        }

        statGraph.SetActive(true);
        // Any graph animation still running for a previous hero is stopped before a new one
        // starts, so two coroutines never write the same labels.
        if (ieUpdateGraph != null)
            StopCoroutine(ieUpdateGraph);

        ieUpdateGraph = coUpdateGraph();
        StartCoroutine(ieUpdateGraph);
    }

    IEnumerator coUpdateGraph()
    {
        float aniTime = 0.2f;
        float sumTime = 0;
        while (true)
        {
            // sumTime runs from 0 up to aniTime (0.2 s) and stays there, so the curve is sampled
            // at sumTime / aniTime, from 0 to 1.
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
            float curveValue = curve.Evaluate(sumTime / aniTime);

            // The first four stats are integer amounts scaled by the curve; for example, an attack
            // of 120 at a curve value of 0.5 shows 60.
            statValue[0].text = Mathf.FloorToInt(GetDefaultStatLongValue(eStatType.Attack) * curveValue).ToString();
            statValue[1].text = Mathf.FloorToInt(GetDefaultStatLongValue(eStatType.Stamina) * curveValue).ToString();
            statValue[2].text = Mathf.FloorToInt(GetDefaultStatLongValue(eStatType.Defence) * curveValue).ToString();
            statValue[3].text = Mathf.FloorToInt(GetDefaultStatLongValue(eStatType.MagicDefence) * curveValue).ToString();

            // The last four stats are percentages, scaled the same way and shown with a trailing
            // %.
            statValue[4].text = string.Format("{0}%", (selectedHero.GetDefaultStatFloatValuePercentage(eStatType.Haste) * curveValue).ToDecimalPointFormat());
            statValue[5].text = string.Format("{0}%", (selectedHero.GetDefaultStatFloatValuePercentage(eStatType.Cooltime) * curveValue).ToDecimalPointFormat());
            statValue[6].text = string.Format("{0}%", (selectedHero.GetDefaultStatFloatValuePercentage(eStatType.Tough) * curveValue).ToDecimalPointFormat());
            statValue[7].text = string.Format("{0}%", (selectedHero.GetDefaultStatFloatValuePercentage(eStatType.Critical) * curveValue).ToDecimalPointFormat());


            // Each polygon vertex is a stat grade divided by 5 and scaled by the curve; a grade of
            // 5 reaches distance 1.0, and a grade of 2 reaches 0.4.
            statPolygon.VerticesDistances[0] = selectedHero.baseStatGrade[3] / 5.0f * curveValue;
            statPolygon.VerticesDistances[1] = selectedHero.baseStatGrade[8] / 5.0f * curveValue;
            statPolygon.VerticesDistances[2] = selectedHero.baseStatGrade[6] / 5.0f * curveValue;
            statPolygon.VerticesDistances[3] = selectedHero.baseStatGrade[11] / 5.0f * curveValue;
            statPolygon.VerticesDistances[4] = selectedHero.baseStatGrade[7] / 5.0f * curveValue;
            statPolygon.VerticesDistances[5] = selectedHero.baseStatGrade[2] / 5.0f * curveValue;
            statPolygon.VerticesDistances[6] = selectedHero.baseStatGrade[0] / 5.0f * curveValue;
            statPolygon.VerticesDistances[7] = selectedHero.baseStatGrade[1] / 5.0f * curveValue;
            statPolygon.UpdateGraph();

            yield return null;

            // The loop ends after the frame that drew the full value, so the last frame always
            // uses the curve evaluated at 1.
            if (sumTime == aniTime)
                break;
        }

        // Cleared so that ShowGraph knows no animation is running.
        ieUpdateGraph = null;
    }
    private int GetDefaultStatLongValue(eStatType stat)
    {
        // The long stat value is truncated to int before it is scaled for display.
        return (int)selectedHero.GetDefaultStatLongValue(stat);
    }

    private void ResetGraph()
    {

        for (int i = 0; i < statValue.Length; i++)
        {
            // Indexes 0 to 3 hold integer stats and the rest hold percentages, matching the
            // formats used in coUpdateGraph.
            if (i < 4)
            {
                statValue[i].text = "0";
            }
            else
            {
                statValue[i].text = "0%";
            }
        }

        for (int i = 0; i < statPolygon.VerticesDistances.Length; i++)
        {
            statPolygon.VerticesDistances[i] = 0f;
        }

        statPolygon.UpdateGraph();

    }
    public void Close()
    {
        SoundManager.PlayButtonClick();
        // The graph is hidden before the box closes, and the window closes with a Cancel result.
        statGraph.SetActive(false);
        SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Cancel);
    }

    public void OnClick_Purchase()
    {
        SoundManager.PlayButtonClick();
        // Asks to spend Jewel equal to the hero's purchase cost; the answer returns to OnResult as
        // NeedAssetQuestion.
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NeedAssetQuestion, eAssetType.Jewel, (long)selectedHero.GetAmountForPurchase(), Locale.Text("영웅 구입"), Locale.Text("해당 영웅을 구입할까요?"), Locale.Text("취소"), Locale.Text("구입"));
    }

    public void SetSelect(AllHeroItem selectItem)
    {
        for (int i = 0; i < allHeroList.Count; i++)
        {
            AllHeroItem allHeroItem = allHeroList[i];
            // Every entry is deselected first so that only one shows as selected.
            allHeroItem.SetSelect(false);
        }

        selectItem.SetSelect(true);
        ShowHero(selectItem.GetHero());
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.NeedAssetQuestion)
        {
            if (result == eMessageBoxResult.Confirm)
            {
                // On confirm, the hero is marked purchased and the TeamMember achievement count
                // rises by 1. The purchase UI and this hero's grid entry are then updated before
                // the data is force-saved.
                selectedHero.purchased = true;

                Singleton<DataManager>.Instance.IncreaseArchivementCount(eArchivementID.TeamMember, 1);

                // 영웅을 구매했다는 토스트 메시지 출력
                SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("영웅을 구매했습니다."), 0, 2.3f);

                purchaseObject.SetActive(false);

                for (int i = 0; i < allHeroList.Count; i++)
                {
                    AllHeroItem allHeroItem = allHeroList[i];

                    if (allHeroItem.GetHero() == selectedHero)
                    {
                        allHeroItem.UpdatePurchaseFrame();
                        break;
                    }
                }

                // 구매 튜토 체크
                if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase)
                {
                    // A purchase made during the hero-purchase mission hides the arrow and
                    // completes that mission.
                    SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
                    SingletonMono_Destroyable<MissionManager>.Instance.SetCompleteCurrentMission(true);
                }

                Singleton<DataManager>.Instance.ForceSaveData(false, false, false);
            }
            else
            {
                // On cancel, the arrow goes back onto the purchase frame if the mission is still
                // waiting and this hero is still unbought.
                if (selectedHero != null)
                {
                    if (selectedHero.purchased == false)
                    {
                        // 구매 튜토 체크
                        if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase)
                        {
                            SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(purchaseFrame, 3000);
                        }
                    }
                }
            }
        }
    }

    public void HideStatGraph()
    {
        // Returns quietly when the graph reference is missing.
        if (statGraph == null)
            return;

        statGraph.SetActive(false);
    }

    public void OnClick_Weapon()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(heroWeaponIcon.gameObject, Util.GetWeaponString(selectedHero.GetJob()), ePosDirection.Auto);
    }

    public void OnClick_Armor1()
    {
        SoundManager.PlayButtonClick();
        // Armor icons 0 to 3 give tooltips for Fabric, Leather, Chain and Plate, in the same order
        // the armor loop in ShowHero uses.
        SingletonMono_Destroyable<ToolTip>.Instance.Show(heroArmorIcon[0].gameObject, Util.GetArmorTypeString(eArmorType.Fabric), ePosDirection.Auto);
    }

    public void OnClick_Armor2()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(heroArmorIcon[1].gameObject, Util.GetArmorTypeString(eArmorType.Leather), ePosDirection.Auto);
    }

    public void OnClick_Armor3()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(heroArmorIcon[2].gameObject, Util.GetArmorTypeString(eArmorType.Chain), ePosDirection.Auto);
    }

    public void OnClick_Armor4()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(heroArmorIcon[3].gameObject, Util.GetArmorTypeString(eArmorType.Plate), ePosDirection.Auto);
    }

    public void OnClick_Tab1()
    {
        SoundManager.PlayButtonClick();

        // Tab button N selects tab index N - 1, so Tab1 is the all tab and Tab2 to Tab10 are jobs
        // 0 to 8.
        ShowTab(0);
    }

    public void OnClick_Tab2()
    {
        SoundManager.PlayButtonClick();

        ShowTab(1);
    }

    public void OnClick_Tab3()
    {
        SoundManager.PlayButtonClick();
        ShowTab(2);
    }

    public void OnClick_Tab4()
    {
        SoundManager.PlayButtonClick();
        ShowTab(3);
    }

    public void OnClick_Tab5()
    {
        SoundManager.PlayButtonClick();
        ShowTab(4);
    }

    public void OnClick_Tab6()
    {
        SoundManager.PlayButtonClick();
        ShowTab(5);
    }

    public void OnClick_Tab7()
    {
        SoundManager.PlayButtonClick();
        ShowTab(6);
    }

    public void OnClick_Tab8()
    {
        SoundManager.PlayButtonClick();
        ShowTab(7);
    }

    public void OnClick_Tab9()
    {
        SoundManager.PlayButtonClick();
        ShowTab(8);
    }

    public void OnClick_Tab10()
    {
        SoundManager.PlayButtonClick();
        ShowTab(9);
    }

    public bool IsShow()
    {
        // Reports whether the main panel is active in the hierarchy, not just whether its own
        // active flag is set.
        return main.activeInHierarchy;
    }
}
