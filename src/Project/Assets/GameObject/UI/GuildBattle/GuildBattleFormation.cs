/*
 * Singleton editor for the guild's default defence formation, working with GuildBattleHeroItem
 * rows and GuildBattleHeroPositionItem slots. Show clears the hero grid, and 0.1s later AddItem
 * lists ally heroes from GuildMenuBattle and fills slots from the saved user numbers. Picking a
 * row selects that hero and makes every slot pulse. Clicking a slot then moves the hero there and
 * removes it from any other slot. Setting saves the slots' user numbers back to GuildMenuBattle,
 * and Auto refills the slots ordered by job.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class GuildBattleFormation : SingletonMono<GuildBattleFormation> {
	public UIPanel mainPanel;
	public UIPanel panel;
	public UIGrid grid;
	
	public UILabel title;
	public UILabel auto;
	public UILabel setting;
	
	public UIButton button;
	
	public GuildBattleHeroPositionItem[] positionList;
	
	private SpringPanel springPanel;
	private List<GuildBattleHeroItem> heroList = new List<GuildBattleHeroItem>();
	private GuildMenuBattle guildMenuBattle;
	private List<GuildBattleHeroInfo> allyHeroList;
	/// <summary>
	/// Holds the hero picked from the list, which a pulsing slot reads when clicked; Show clears
	/// it.
	/// </summary>
	private GuildBattleHeroInfo selectedHero;
	
	public void Init () {
		for (int i = 0; i < positionList.Length; i++) {
			positionList[i].Init(i);
		}
	}
	
	public void Show () {
		panel.depth = mainPanel.depth + 1;
		
		Util.SetTitleFont(title);
		title.text = Locale.Text("길드 기본 방어 진형 설정");
		auto.text = Locale.Text("진형 자동 설정");
		setting.text = Locale.Text("기본 방어 진형 설정");
		
		guildMenuBattle = WorldMapGuild.Instance.guildMenuBattle;
		selectedHero = null;
		button.isEnabled = true;
		Util.DestroyChild(grid.gameObject, true);
		Invoke("AddItem", 0.1f);
	}
	
	public void AddItem () {
		heroList.Clear();
		
		allyHeroList = guildMenuBattle.GetAllyHeroList();
		for (int i = 0; i < allyHeroList.Count; i++) {
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "GuildBattleHeroItem");
			go.transform.SetParent(grid.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			GuildBattleHeroItem item = go.GetComponent<GuildBattleHeroItem>();
			item.Init(allyHeroList[i]);
			
			heroList.Add(item);
		}
		
		int[] save = guildMenuBattle.GetDefaultDefencePosition();
		// Slot i takes the ally whose userNo equals save[i], and a number that matches no ally
		// leaves the slot empty. save must not be longer than positionList.
		for (int i = 0; i < save.Length; i++) {
			positionList[i].Init(i);
			for (int j = 0; j < allyHeroList.Count; j++) {
				if (save[i] == allyHeroList[j].userNo) {
					positionList[i].SetHero(allyHeroList[j]);
					break;
				}
			}
		}

		UpdateActiveFrame();
		
		ResetView();
	}
	
	private void ResetView () {
		grid.Reposition();
		panel.gameObject.transform.localPosition = new Vector3(-254.6f, 74.91f,0);
		panel.clipOffset = new Vector2(253.2f, -180.6f);
		
		if (springPanel == null) {
			springPanel = panel.gameObject.transform.GetComponent<SpringPanel>();
		}
		if (springPanel != null) {
			springPanel.StopAllCoroutines();
			springPanel.target = panel.gameObject.transform.localPosition;
		}
	}
	
	public void StartActiveEffect () {
		for (int i = 0; i < positionList.Length; i++) {
			positionList[i].StartActiveEffect();
		}
	}
	
	public void StopActiveEffect () {
		for (int i = 0; i < positionList.Length; i++) {
			positionList[i].StopActiveEffect();
		}
	}
	
	public GuildBattleHeroInfo GetSelectedHero () {
		return selectedHero;
	}
	
	/// <summary>
	/// Clears every slot holding this hero, so moving a hero to a new slot leaves no duplicate.
	/// </summary>
	public void SetEmptyPosition (GuildBattleHeroInfo hero) {
		for (int i = 0; i < positionList.Length; i++) {
			if (positionList[i].GetHero() == hero) {
				positionList[i].SetHero(null);
			}
		}
	}
	
	public void SetUnSelectHero () {
		for (int i = 0; i < heroList.Count; i++) {
			heroList[i].SetSelect(false);
		}
		UpdateActiveFrame();
	}
	
	public bool IsHeroInPosition (GuildBattleHeroInfo hero) {
		for (int i = 0; i < positionList.Length; i++) {
			if (positionList[i].GetHero() == hero) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only one row stays selected, because all rows are cleared first. Every slot then pulses
	/// until a slot is clicked.
	/// </summary>
	public void SetSelectHero (GuildBattleHeroItem item) {
		SetUnSelectHero();
		item.SetSelect(true);
		StartActiveEffect();
		selectedHero = item.GetHero();
		UpdateActiveFrame();
	}
	
	public void UpdateActiveFrame () {
		for (int i = 0; i < heroList.Count; i++) {
			heroList[i].SetActiveFrame();
		}
	}
	
	private int GetSetPositionCount () {
		int count = 0;
		for (int i = 0; i < positionList.Length; i++) {
			if (positionList[i].GetHero() == null) {
				continue;
			}
			count++;
		}
		return count;
	}
	
// Button Event
// ----------------------------------------------------------------------
	public void OnClick_Setting () {
		SoundManager.PlayButtonClick();
		
		if (DataManager.Instance.userData.userGuildData.IsImMaster() == false) {
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("길드 마스터만 적용이 가능합니다."), 0, 2.3f);
			return;
		}
		
		// At least five filled slots are required; with fewer, a toast is shown and nothing is
		// saved.
		if (GetSetPositionCount() < 5) {
			Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("5명 이상을 배치해야합니다."), 0, 2.3f);
			return;
		}
		
		// One entry per slot in slot order; empty slots keep the default 0.
		int[] save = new int[positionList.Length];
		for (int i = 0; i < positionList.Length; i++) {
			if (positionList[i].GetHero() == null) {
				continue;
			}
			save[i] = positionList[i].GetHero().userNo;
		}
		
		guildMenuBattle.SetDefaultDefencePosition(save);
		
		// Saving also closes the message box with a Confirm result.
		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
	
	public void OnClick_Auto () {
		SoundManager.PlayButtonClick();
		
		// All slots are emptied first, so Auto replaces the whole formation.
		for (int i = 0; i < positionList.Length; i++) {
			positionList[i].Init(i);
		}
		
		List<GuildBattleHeroInfo> sortedList = new List<GuildBattleHeroInfo>();
		List<eUnitJob> jobOrder = new List<eUnitJob>();
		jobOrder.Add(eUnitJob.WarriorTanker);
		jobOrder.Add(eUnitJob.Knight);
		jobOrder.Add(eUnitJob.WarriorDelaer);
		jobOrder.Add(eUnitJob.Assassin);
		jobOrder.Add(eUnitJob.Buffer);
		jobOrder.Add(eUnitJob.Healer);
		jobOrder.Add(eUnitJob.DarkMage);
		jobOrder.Add(eUnitJob.Mage);
		jobOrder.Add(eUnitJob.Range);
		
		// Heroes are grouped in jobOrder order and keep their list order within a job. Heroes
		// whose job is not listed are left out. For example, with five slots, two tankers, three
		// knights and a mage, the mage gets no slot.
		for (int i = 0; i < jobOrder.Count; i++) {
			for (int j = 0; j < allyHeroList.Count; j++) {
				if (jobOrder[i] != allyHeroList[j].hero.GetJob()) {
					continue;
				}
				sortedList.Add(allyHeroList[j]);
			}
		}
		
		for (int i = 0; i < sortedList.Count && i < positionList.Length; i++) {
			positionList[i].SetHero(sortedList[i]);
		}
		
		UpdateActiveFrame();
	}
	
// Extends
// -------------------------------------------------------
	public bool IsShow () {
		// Hero rows and slots check this flag to send clicks here or to GuildBattleSearch.
		return mainPanel.gameObject.activeSelf;
	}
}
