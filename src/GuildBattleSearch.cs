/*
 * Runs the guild battle formation screen, where ally heroes are placed into position slots before
 * a representative-hero search. AddItem builds a hero list from GuildMenuBattle and restores the
 * saved slot layout by matching user numbers. Selection, clearing and auto-fill then change the
 * slots in memory, and OnClick_Search writes them back as a user number per slot. Hero items and
 * position slots call the public helpers here to read and change the shared selection state.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class GuildBattleSearch : SingletonMono<GuildBattleSearch>
{
	public UIPanel mainPanel;

	public UIPanel panel;

	public UIGrid grid;

	public UILabel title;

	public UILabel auto;

	public UILabel search;

	public GuildBattleHeroPositionItem[] positionList;

	private SpringPanel springPanel;

	private GuildMenuBattle guildMenuBattle;

	/// <summary>
	/// Taken from GuildMenuBattle each time AddItem runs; OnClick_Auto reads it, so AddItem must
	/// have run first.
	/// </summary>
	private List<GuildBattleHeroInfo> allyHeroList;

	private List<GuildBattleHeroItem> heroList = new List<GuildBattleHeroItem>();

	private GuildBattleHeroInfo selectedHero;

	public void Init()
	{
		for (int i = 0; i < positionList.Length; i++)
		{
			positionList[i].Init(i);
		}
	}

	public void Show()
	{
		panel.depth = mainPanel.depth + 1;
		Util.SetTitleFont(title);
		title.text = Locale.Text("길드전 진형 설정");
		auto.text = Locale.Text("진형 자동 설정");
		search.text = Locale.Text("검색");
		guildMenuBattle = SingletonMono<WorldMapGuild>.Instance.guildMenuBattle;
		selectedHero = null;
		Util.DestroyChild(grid.gameObject, true);
		// Hero items are built 0.1 s later through Invoke, on a later frame than the grid clear.
		Invoke("AddItem", 0.1f);
	}

	public void AddItem()
	{
		heroList.Clear();
		allyHeroList = guildMenuBattle.GetAllyHeroList();
		for (int i = 0; i < allyHeroList.Count; i++)
		{
			GameObject gameObject = Util.CreateGameObject(eGamePrefabType.UI, "GuildBattleHeroItem");
			gameObject.transform.SetParent(grid.transform);
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			GuildBattleHeroItem component = gameObject.GetComponent<GuildBattleHeroItem>();
			component.Init(allyHeroList[i]);
			heroList.Add(component);
		}
		int[] allyPosition = guildMenuBattle.GetAllyPosition();
		for (int j = 0; j < allyPosition.Length; j++)
		{
			// Entry j of the saved position array fills slot j: if it equals a hero's userNo, that
			// hero is placed there, and a value matching no hero leaves the slot empty after Init.
			positionList[j].Init(j);
			for (int k = 0; k < allyHeroList.Count; k++)
			{
				if (allyPosition[j] == allyHeroList[k].userNo)
				{
					positionList[j].SetHero(allyHeroList[k]);
					break;
				}
			}
		}
		// Frames are refreshed after slots are filled, so each hero item can reflect whether it is
		// already placed.
		UpdateActiveFrame();
		ResetView();
	}

	private void ResetView()
	{
		grid.Reposition();
		panel.transform.localPosition = new Vector3(-254.6f, 74.91f, 0f);
		// Fixed scroll position and clip offset put the hero list back at its start.
		panel.clipOffset = new Vector2(253.2f, -180.6f);
		if (springPanel == null)
		{
			springPanel = panel.transform.GetComponent<SpringPanel>();
		}
		if (springPanel != null)
		{
			springPanel.StopAllCoroutines();
			springPanel.target = panel.transform.localPosition;
		}
	}

	public void StartActiveEffect()
	{
		for (int i = 0; i < positionList.Length; i++)
		{
			positionList[i].StartActiveEffect();
		}
	}

	public void StopActiveEffect()
	{
		for (int i = 0; i < positionList.Length; i++)
		{
			positionList[i].StopActiveEffect();
		}
	}

	public GuildBattleHeroInfo GetSelectedHero()
	{
		return selectedHero;
	}

	/// <summary>
	/// Clears every slot holding that same hero object, so a hero moved elsewhere does not stay in
	/// two places.
	/// </summary>
	public void SetEmptyPosition(GuildBattleHeroInfo hero)
	{
		for (int i = 0; i < positionList.Length; i++)
		{
			if (positionList[i].GetHero() == hero)
			{
				positionList[i].SetHero(null);
			}
		}
	}

	/// <summary>
	/// Removes only the highlights; selectedHero keeps its value.
	/// </summary>
	public void SetUnSelectHero()
	{
		for (int i = 0; i < heroList.Count; i++)
		{
			heroList[i].SetSelect(false);
		}
		UpdateActiveFrame();
	}

	public bool IsHeroInPosition(GuildBattleHeroInfo hero)
	{
		for (int i = 0; i < positionList.Length; i++)
		{
			if (positionList[i].GetHero() == hero)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Order matters: all highlights are cleared before the new one is set, and the slot effect
	/// starts before the selection is stored.
	/// </summary>
	public void SetSelectHero(GuildBattleHeroItem item)
	{
		SetUnSelectHero();
		item.SetSelect(true);
		StartActiveEffect();
		selectedHero = item.GetHero();
		UpdateActiveFrame();
	}

	public void UpdateActiveFrame()
	{
		for (int i = 0; i < heroList.Count; i++)
		{
			heroList[i].SetActiveFrame();
		}
	}

	private int GetSetPositionCount()
	{
		int num = 0;
		for (int i = 0; i < positionList.Length; i++)
		{
			if (positionList[i].GetHero() != null)
			{
				num++;
			}
		}
		return num;
	}

	public void OnClick_Search()
	{
		SoundManager.PlayButtonClick();
		// At least 5 filled slots are needed before the layout is saved.
		if (GetSetPositionCount() < 5)
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("5명 이상을 배치해야합니다."), 0, 2.3f);
			return;
		}
		// Empty slots stay 0, the int default, while filled slots hold the hero's userNo at the
		// slot's own index.
		int[] array = new int[positionList.Length];
		for (int i = 0; i < positionList.Length; i++)
		{
			if (positionList[i].GetHero() != null)
			{
				array[i] = positionList[i].GetHero().userNo;
			}
		}
		guildMenuBattle.SetPosition(array);
		// Confirm is the result GuildBattleItem.OnResult waits for on a GuildBattleSearch box
		// before it calls DoSearch.
		SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}

	public void OnClick_Auto()
	{
		SoundManager.PlayButtonClick();
		// Auto-fill clears every slot first and only changes slots in memory; nothing is saved
		// until OnClick_Search.
		for (int i = 0; i < positionList.Length; i++)
		{
			positionList[i].Init(i);
		}
		List<GuildBattleHeroInfo> list = new List<GuildBattleHeroInfo>();
		List<eUnitJob> list2 = new List<eUnitJob>();
		list2.Add(eUnitJob.WarriorTanker);
		list2.Add(eUnitJob.Knight);
		list2.Add(eUnitJob.WarriorDelaer);
		list2.Add(eUnitJob.Assassin);
		list2.Add(eUnitJob.Buffer);
		list2.Add(eUnitJob.Healer);
		list2.Add(eUnitJob.DarkMage);
		list2.Add(eUnitJob.Mage);
		list2.Add(eUnitJob.Range);
		// Heroes are grouped by job in this fixed order, keeping their list order within a job;
		// jobs not in the list are never placed. With 3 knights and 2 mages, slots 0 to 2 get the
		// knights and slots 3 and 4 get the mages.
		for (int j = 0; j < list2.Count; j++)
		{
			for (int k = 0; k < allyHeroList.Count; k++)
			{
				if (list2[j] == allyHeroList[k].hero.GetJob())
				{
					list.Add(allyHeroList[k]);
				}
			}
		}
		// Stops at whichever runs out first, ordered heroes or slots.
		for (int l = 0; l < list.Count && l < positionList.Length; l++)
		{
			positionList[l].SetHero(list[l]);
		}
		UpdateActiveFrame();
	}

	public bool IsShow()
	{
		return mainPanel.gameObject.activeSelf;
	}
}
