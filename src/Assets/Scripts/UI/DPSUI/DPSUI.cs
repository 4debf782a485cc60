/*
 * Drives the damage ranking panel: four tabs pick which game type's damage is shown, a list of
 * DPSItem rows is rebuilt for that type's heroes, and BattleUpdate refreshes the rows from
 * DPSManager. Rebuilding runs in two steps: UpdateHeroList clears the grid, and AddDPSList fills
 * it 0.1 seconds later, registers every hero with DPSManager and forces an immediate refresh. For
 * the guild head-hero tab the rows come from guildAllyList, which UpdateGuildAllyList must fill
 * beforehand. Closing outside a stage asks whether to give up the battle, and OnResult then ends
 * it as a loss.
 */
using UnityEngine;


using System.Collections.Generic;
using Sysanex;

public class DPSUI : MonoBehaviour, iMessageBox
{
	public UIPanel panel;
	public UIGrid grid;
	public TabItem[] tabItem;
	private SpringPanel springPanel;
	/// <summary>
	/// Game type of the selected tab; it decides which hero list is built and which DPSManager
	/// totals are read.
	/// </summary>
	private eGameType currentDPSGameType;
	
	/// <summary>
	/// Rows in grid order; BattleUpdate writes ranked results into them by index.
	/// </summary>
	private List<DPSItem> dpsItemList = new List<DPSItem>();
	private List<UserCharacterInfo> guildAllyList = new List<UserCharacterInfo>();

	public void Init()
	{
		// The tab order here must match the index to game type mapping in ShowTab.
		this.tabItem[0].Init(Locale.Text("스테이지"));
		this.tabItem[1].Init(Locale.Text("PvP"));
		this.tabItem[2].Init(Locale.Text("던젼"));
		this.tabItem[3].Init(Locale.Text("길드전"));
		tabItem[0].SetSelect(true);
		UpdateHeroList();
	}
	
	public void UpdateHeroList()
	{
		Util.DestroyChild(grid.gameObject);
		// Invoke finds the method by its name string, so renaming AddDPSList breaks this call
		// without a compile error.
		Invoke("AddDPSList", 0.1f);
	}
	
	public void BattleUpdate()
	{
		// The preference defaults to 1, so damage display stays on until the pause button turns it
		// off.
		if (PlayerPrefs.GetInt("DPS_On", 1).ToBool() == false)
		{
			return;
		}
		if(SingletonMono_Destroyable<DPSManager>.Instance.IsNeedUpdate(currentDPSGameType) == false)
		{
			return;
		}
		if(dpsItemList.Count == 0)
		{
			return;
		}
		// The guild head-hero tab refreshes only while that battle is actually the current game
		// type.
		if (currentDPSGameType == eGameType.GuildHeadHeroBattle && SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() != eGameType.GuildHeadHeroBattle)
		{
			return;
		}

		// Row i is re-initialised with the i-th pair and shown as rank i + 1, so which hero a row
		// shows follows the order DPSManager returns; the list must not hold more pairs than there
		// are rows.
		List<KeyValuePair<UserCharacterInfo, DPSInfo>> list = SingletonMono_Destroyable<DPSManager>.Instance.SetUpdate(currentDPSGameType);
		
		for(int i = 0; i < list.Count; i++)
		{
			KeyValuePair<UserCharacterInfo, DPSInfo> keyValue = list[i];
			dpsItemList[i].Init(keyValue.Key, currentDPSGameType, i + 1, keyValue.Value);
		}
	}
	
	public void UpdateGuildAllyList()
	{
		// Keeps each ally unit's character info; AddDPSList uses this same list object, so it must
		// be filled before the guild head-hero tab is built.
		this.guildAllyList.Clear();
		List<Unit> allyList = SingletonMono_Destroyable<UnitManager>.Instance.GetAllyList();
		for (int i = 0; i < allyList.Count; i++)
		{
			this.guildAllyList.Add(allyList[i].characterInfo);
		}
	}
	
	private void AddDPSList()
	{
		dpsItemList.Clear();
		
		List<UserCharacterInfo> heroList = new List<UserCharacterInfo>();
		if (this.currentDPSGameType == eGameType.GuildHeadHeroBattle)
		{
			heroList = this.guildAllyList;
		}
		else
		{
			heroList = Singleton<DataManager>.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);
		}
		for(int i = 0; i < heroList.Count; ++i)
		{
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "DPSItem");
			go.transform.SetParent(this.grid.transform);
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = Vector3.zero;
			DPSItem item = go.GetComponent<DPSItem>();
			// Each row starts with its list position as rank and no damage; the BattleUpdate call
			// below overwrites it.
			item.Init(heroList[i], currentDPSGameType, i + 1);
			dpsItemList.Add(item);
			// Every listed hero is registered under the current game type so DPSManager has an
			// entry to report for it.
			SingletonMono_Destroyable<DPSManager>.Instance.AddHero(currentDPSGameType, heroList[i]);
		}
		// Forcing the update flag makes the following BattleUpdate pass its IsNeedUpdate check.
		SingletonMono_Destroyable<DPSManager>.Instance.SetNeedUpdate();
		BattleUpdate();
		ResetView();
	}
	
	private void ResetView()
	{
		this.grid.Reposition();
		// Puts the scroll panel back at its fixed starting position and clip offset.
		this.panel.transform.localPosition = new Vector3(0.0f, -185.3f, 0.0f);
		this.panel.clipOffset = new Vector2(0.0f, -161.3f);
		Util.SetPanelSize(this.panel);
		
		if( springPanel == null )
			springPanel = this.panel.transform.GetComponent<SpringPanel>(); 
		
		// Stopping the spring and aiming it at the new position keeps a running scroll animation
		// from pulling the panel away from the reset.
		if( springPanel != null ) {
			springPanel.StopAllCoroutines();
			springPanel.target = this.panel.transform.localPosition;
		}
		
		// The grid is laid out once more 0.2 seconds later, again through a method name string.
		Invoke( "RepositionGrid", 0.2f );
	}
	
	private void RepositionGrid()
	{
		this.grid.Reposition();
	}

	public bool IsShow()
	{
		return this.gameObject.activeSelf;
	}
	
	public void SetSelect(UserCharacterInfo hero)
	{
		// Rows are matched by reference: every row holding the same hero object gets the frame,
		// all others lose it.
		for (int i = 0; i < dpsItemList.Count; i++)
		{
			UserCharacterInfo dpsHero = dpsItemList[i].GetHero();
			if (hero == dpsHero)
			{
				dpsItemList[i].SetSelect(true);
			}
			else
			{
				dpsItemList[i].SetSelect(false);
			}
		}
	}
	
	public void OnClick_Close()
	{
		SoundManager.PlayButtonClick();
		DoClose();
	}
	
	public void DoClose()
	{
		// In a stage, closing just returns to the hero main menu; anywhere else it means leaving a
		// battle.
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.Stage)
		{
			SingletonMono_Destroyable<HeroUI>.Instance.ShowMenu(eHeroMenu.Main);
			return;
		}
		
		// 전투 중이면 나가려는 거니까 포기 할지 물어본다.
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SimpleConfirm, Locale.Text("전투를 포기하고 나갈까요?"));
	}
	
	public void OnClick_Clear()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<DPSManager>.Instance.DoClear();
	}
	
	public void OnClick_Pause()
	{
		SoundManager.PlayButtonClick();
		
		// b is the new state, the stored flag inverted, and it also picks which toast is shown.
		bool b = !PlayerPrefs.GetInt("DPS_On", 1).ToBool();
		
		if ( b == true )
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("DPS 보기가 활성화 되었습니다."));
		}
		else
		{
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.NormalMessage, Locale.Text("DPS 보기가 비활성화 되었습니다."));
		}
		
		PlayerPrefs.SetInt("DPS_On", b.ToInt());
	}
	
	public void OnClick_Tab(GameObject tab)
	{
		// Tab switching is ignored before the prologue ends and while a guild head-hero or elite
		// battle is running.
		if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
		{
			return;
		}
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildHeadHeroBattle)
		{
			return;
		}
		
		if (SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType() == eGameType.GuildEliteBattle)
		{
			return;
		}

		SoundManager.PlayButtonClick();
		TabItem item = tab.GetComponent<TabItem>();
		for (int i = 0; i < tabItem.Length; i++)
		{
			// Compares the clicked tab's TabItem with each slot to find its index.
			if (tabItem[i] == item)
			{
				ShowTab(i);
			}
		}
	}

	public void ShowTab(int tabIndex)
	{
		for (int i = 0; i < tabItem.Length; i++)
		{
			tabItem[i].SetSelect(false);
		}
		
		// An index outside 0 to 3 leaves the game type unchanged, though that tab is still marked
		// selected.
		if (tabIndex == 0)
		{
			currentDPSGameType = eGameType.Stage;
		}
		else if (tabIndex == 1)
		{
			currentDPSGameType = eGameType.PvP;
		}
		else if (tabIndex == 2)
		{
			currentDPSGameType = eGameType.Dungeon;
		}
		else if (tabIndex == 3)
		{
			currentDPSGameType = eGameType.GuildHeadHeroBattle;
		}
		tabItem[tabIndex].SetSelect(true);
		
		UpdateHeroList();
		
		// While any of these hero missions is current, the select arrow is hidden and the main
		// menu shows its arrow on the hero entry.
		if( SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroLevelUp ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroAutoLevelUp ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPurchase ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.Rebirth ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroReinforce ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroPromote ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroSkillLevelUp  ||
			SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.HeroFormation )
		{
			SingletonMono_Destroyable<SelectArrow>.Instance.DoHide();
			SingletonMono_Destroyable<MainMenu>.Instance.ShowArrow(eMainManu.Hero);
		}		
	}

	public void OnResult( eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go )
	{
		if (messageBoxType == eMessageBoxType.SimpleConfirm)
		{
			// Confirm ends the current battle as a loss through the matching GameManager finish
			// call; game types not listed, such as Stage, do nothing here.
			if((int)result == (int)eMessageBoxResult.Confirm)
			{
				eGameType type = SingletonMono_Destroyable<GameManager>.Instance.GetCurrentGameType();
				switch(type)
				{
				case eGameType.PvP:
					SingletonMono_Destroyable<GameManager>.Instance.FinishPvP(eBattleResult.Lose);
					break;
				case eGameType.TestMatch:
					SingletonMono_Destroyable<GameManager>.Instance.FinishTestMatch(eBattleResult.Lose);
					break;
				case eGameType.Dungeon:
					SingletonMono_Destroyable<GameManager>.Instance.FinishDungeon(eBattleResult.Lose);
					break;
				case eGameType.WorldMapDungeon:
					SingletonMono_Destroyable<GameManager>.Instance.FinishWorldMapDungeon(eBattleResult.Lose);
					break;
				case eGameType.GuildHeadHeroBattle:
					SingletonMono_Destroyable<GameManager>.Instance.FinishGuildBattle(eBattleResult.Lose);
					break;
				case eGameType.GuildEliteBattle:
					SingletonMono_Destroyable<GameManager>.Instance.FinishGuildBattle(eBattleResult.Lose);
					break;
				case eGameType.InfinityDungeon:
					SingletonMono_Destroyable<GameManager>.Instance.FinishInfinityDungeon(eBattleResult.Lose);
					break;
				}
			}
			else
			{
				// Declining queues the hero menu for the back button.
				SingletonMono_Destroyable<DeviceManager>.Instance.AddBackMenuQueue(eMainManu.Hero);
			}
		}
	}
}
