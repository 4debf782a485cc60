/*
 * Runs the infinity dungeon entry window. The window has a battle-ready tab with potion slots and
 * a reward tab, and a start button that is shown only while the dungeon can be entered. Otherwise
 * a countdown and progress bar stand in its place, refreshed about every 60 frames. Potions can be
 * chosen by hand through a picker message box or filled automatically. Starting the battle
 * consumes one of each chosen potion and caches their combined stat rates.
 * GetCalcPotionStatPlusRate then serves these rates until the next start.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapInfinityDungeon : MonoBehaviour, iMessageBox {
	/// <summary>
	/// This is the length of statValue, which is indexed by eStatType cast to int, so only stat
	/// values 0 to 13 can be looked up.
	/// </summary>
	private const int StatTypeCount = 14;

	public UILabel title;

	public UILabel[] tabLabel;
	public UISprite[] tabBorder;
	public GameObject[] tabContent;

	public UILabel rewardInfo;
	public UIButton closeButton;

	public UILabel buffInfo;
	public UILabel autoSelectButtonLabel;
	public UILabel emptyAllButtonLabel;
	public UIButton emptyAllButton;
	public SelectPotionItem[] SelectPotionItems;

	public GameObject[] buttonsContainer;
	public UILabel[] buttonLabels;
	public UISprite timeProgress;

	public UIButton autoSelectButton;
	public UIButton allEmptyButton;

	private SelectPotionItem selectedPotionItem;
	private int currentTabIndex;
	/// <summary>
	/// Once set, this stops Update from refreshing the button area. Show clears it again.
	/// </summary>
	private bool enterDungeon = false;
	private bool startBattle = false;
	private int waitCnt;
	private List<ItemInfo> usedPotionList = new List<ItemInfo>();
	/// <summary>
	/// Holds the per-stat potion rates computed by UsePortion. All entries are zero until a battle
	/// is first started.
	/// </summary>
	private float[] statValue = new float[StatTypeCount];

	public void Show() {
		enterDungeon = false;
		autoSelectButton.isEnabled = true;
		allEmptyButton.isEnabled = true;
		startBattle = false;
		waitCnt = 0;

		Util.SetTitleFont(title);
		title.text = Locale.Text("월드맵 무한 던전");

		tabLabel[0].text = Locale.Text("전투 준비");
		tabLabel[1].text = Locale.Text("보상 정보");
		buttonLabels[0].text = Locale.Text("전투 시작");
		autoSelectButtonLabel.text = Locale.Text("자동선택");
		emptyAllButtonLabel.text = Locale.Text("모두 비우기");
		emptyAllButton.isEnabled = false;

		buffInfo.text = string.Format("* {0}({1})", Locale.Text("버프 물약 선택"), Locale.Text("옵션"));
		rewardInfo.text = string.Format("{0}", Locale.Text("무한 던전 클리어 마다 골드 보상이 누적되며,\r\n패배하거나 무한 던전 전투 종료를 하면 누적된 골드 보상을\r\n메일로 받습니다."));

		closeButton.isEnabled = true;

		for (int i = 0; i < SelectPotionItems.Length; i++) {
			SelectPotionItems[i].SetParent(this);
			SelectPotionItems[i].SetEnable();
		}

		// Show clears every slot and disables the empty-all button, so earlier selections never
		// carry over into a new showing.
		SetEmptyAllPotion();
		ShowTab((int)eWorldMapTab.BattleReadyInfo);
		UpdateInfo();
	}

	private void Update() {
		if (GameManager.inited == false) {
			return;
		}

		if (gameObject.activeSelf == false) {
			return;
		}

		// Limits the refresh to one frame in 60, roughly once a second at 60 frames per second.
		if (Time.frameCount % 60 != 0) {
			return;
		}

		if (enterDungeon) {
			return;
		}

		UpdateInfo();
	}

	private void UpdateInfo() {
		buttonsContainer[0].SetActive(false);
		buttonsContainer[1].SetActive(false);

		// The reset check runs before CanEnterInfinityDungeon, so the entry test sees any reset
		// that is due.
		Singleton<DataManager>.Instance.userData.CheckResetInfinityDungeon();

		if (Singleton<DataManager>.Instance.userData.CanEnterInfinityDungeon()) {
			buttonsContainer[(int)eWorldMapInfinityDungeonButton.BattleStart].SetActive(true);
		}
		else {
			buttonsContainer[(int)eWorldMapInfinityDungeonButton.NoBattleInfo].SetActive(true);
			buttonLabels[(int)eWorldMapInfinityDungeonButton.NoBattleInfo].text = string.Format("{0}: {1}", Locale.Text("남은 시간"), Singleton<DataManager>.Instance.userData.GetRemainTimeForResetInfinityDungeon());
			// The bar fills as the remaining share shrinks. A remaining progress of 0.25 gives a
			// fill of 0.75.
			timeProgress.fillAmount = (1 - Singleton<DataManager>.Instance.userData.GetRemainProgressForResetInfinityDungeon());
		}
	}

	private void ShowTab(int tabIndex) {
		currentTabIndex = tabIndex;

		for (int i = 0; i < tabContent.Length; i++) {
			tabContent[i].SetActive(false);
		}

		// tabContent, tabLabel and tabBorder share indices. The chosen tab is highlighted orange
		// and the others a pale colour.
		tabContent[currentTabIndex].SetActive(true);

		for (int i = 0; i < tabLabel.Length; i++) {
			if (tabIndex == i) {
				tabLabel[i].color = Util.ToColor(240, 175, 60);
				tabBorder[i].color = Util.ToColor(240, 175, 60);
			}
			else {
				tabLabel[i].color = Util.ToColor(255, 235, 171);
				tabBorder[i].color = Util.ToColor(255, 235, 171);
			}
		}
	}

	public void OnClick_Tab1() {
		SoundManager.PlayButtonClick();
		ShowTab((int)eWorldMapTab.BattleReadyInfo);
	}

	public void OnClick_Tab2() {
		SoundManager.PlayButtonClick();
		ShowTab((int)eWorldMapTab.RewardInfo);
	}

	/// <summary>
	/// UsePortion runs before StartInfinityDungeon, so the cached stat rates are filled before the
	/// battle starts. The buttons stay disabled until Show runs again.
	/// </summary>
	public void OnClick_BattleStart() {
		SoundManager.PlayButtonClick();
		enterDungeon = true;
		closeButton.isEnabled = false;
		autoSelectButton.isEnabled = false;
		allEmptyButton.isEnabled = false;
		startBattle = true;
		UsePortion();
		SingletonMono_Destroyable<GameManager>.Instance.StartInfinityDungeon();
		SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}

	/// <summary>
	/// Locks every slot. For each filled slot it records a copy of the item and consumes one from
	/// storage. It then recomputes statValue for all 14 stat indices from the recorded copies.
	/// </summary>
	private void UsePortion() {
		usedPotionList.Clear();

		for (int i = 0; i < SelectPotionItems.Length; i++) {
			SelectPotionItem item = SelectPotionItems[i];
			item.SetDisable();
			if (item.IsEmpty()) {
				continue;
			}

			usedPotionList.Add(item.GetItem().ShallowCopy(false));

			SingletonMono_Destroyable<StorageManager>.Instance.ConsumeItem(item.GetItem(), 1);
		}

		for (int i = 0; i < StatTypeCount; i++) {
			Sysanex.eStatType stat = (Sysanex.eStatType)i;
			statValue[i] = GetPotionStatPlusRate(stat);
		}
	}

	/// <summary>
	/// Each handled stat pair maps to one potion family, normal or rare, and the rates of all
	/// matching used potions add up. For example, attack/stamina potions with rates 0.1 and 0.2
	/// give 0.3 to both Attack and Stamina. Stats not named in the switch return 0.
	/// </summary>
	private float GetPotionStatPlusRate(Sysanex.eStatType stat) {
		float statValue = 0;

		for (int i = 0; i < usedPotionList.Count; i++) {
			ItemInfo itemInfo = usedPotionList[i];

			switch (stat) {
				case Sysanex.eStatType.Attack:
				case Sysanex.eStatType.Stamina: {
						if (itemInfo.itemID == Sysanex.eItemID.PortionAttackStamina || itemInfo.itemID == Sysanex.eItemID.RarePortionAttackStamina) {
							statValue += itemInfo.GetPortionEffectRate();
						}
					}
					break;

				case Sysanex.eStatType.Defence:
				case Sysanex.eStatType.MagicDefence: {
						if (itemInfo.itemID == Sysanex.eItemID.PortionDefence || itemInfo.itemID == Sysanex.eItemID.RarePortionDefence) {
							statValue += itemInfo.GetPortionEffectRate();
						}
					}
					break;

				case Sysanex.eStatType.Critical:
				case Sysanex.eStatType.Tough: {
						if (itemInfo.itemID == Sysanex.eItemID.PortionCriticalTough || itemInfo.itemID == Sysanex.eItemID.RarePortionCriticalTough) {
							statValue += itemInfo.GetPortionEffectRate();
						}
					}
					break;

				case Sysanex.eStatType.Haste:
				case Sysanex.eStatType.CriticalDamage: {
						if (itemInfo.itemID == Sysanex.eItemID.PortionHasteCriticalDamage || itemInfo.itemID == Sysanex.eItemID.RarePortionHasteCriticalDamage) {
							statValue += itemInfo.GetPortionEffectRate();
						}
					}
					break;

				case Sysanex.eStatType.Cooltime:
				case Sysanex.eStatType.Hit: {
						if (itemInfo.itemID == Sysanex.eItemID.PortionCooltimeHit || itemInfo.itemID == Sysanex.eItemID.RarePortionCooltimeHit) {
							statValue += itemInfo.GetPortionEffectRate();
						}
					}
					break;
			}
		}

		return statValue;
	}

	/// <summary>
	/// Returns the value cached at the last battle start. The stat's int value must be below
	/// StatTypeCount.
	/// </summary>
	public float GetCalcPotionStatPlusRate(Sysanex.eStatType stat) {
		return statValue[(int)stat];
	}

	public void OnClick_AutoSelectPotion() {
		SoundManager.PlayButtonClick();
		SetAutoSelectPotion();
	}

	public void OnClick_SetEmptyAllPotion() {
		SoundManager.PlayButtonClick();
		SetEmptyAllPotion();
	}

	/// <summary>
	/// If the first query returns nothing, it shows a toast and leaves the slots as they were.
	/// Otherwise it clears the slots and builds a selection one item at a time, always taking the
	/// first entry of each new query. The loop ends only when a query comes back empty.
	/// </summary>
	private void SetAutoSelectPotion() {
		List<ItemInfo> selectedItemList = new List<ItemInfo>();

		if (SingletonMono_Destroyable<StorageManager>.Instance.GetPotionItemList(selectedItemList, false).Count == 0) {
			SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.WorldMapMessage, Locale.Text("왕국 창고에 포션이 없습니다."), 0, 2.3f);
			return;
		}

		SetEmptyAllPotion();

		while (true) {
			List<ItemInfo> itemList = SingletonMono_Destroyable<StorageManager>.Instance.GetPotionItemList(selectedItemList, true);
			if (itemList.Count == 0) {
				break;
			}

			selectedItemList.Add(itemList[0]);
		}

		// Extra picks beyond the slot count are dropped. With 5 picks and 3 slots, only the first
		// 3 fill slots 0 to 2.
		int cnt = Mathf.Clamp(selectedItemList.Count, 0, SelectPotionItems.Length);

		for (int i = 0; i < cnt; i++) {
			SelectPotionItems[i].Init(selectedItemList[i]);
		}

		CheckEnableEmptyAllButton();
	}

	/// <summary>
	/// This only ever enables the button. Disabling happens in SetEmptyAllPotion.
	/// </summary>
	public void CheckEnableEmptyAllButton() {
		for (int i = 0; i < SelectPotionItems.Length; i++) {
			if (!SelectPotionItems[i].IsEmpty()) {
				emptyAllButton.isEnabled = true;
				break;
			}
		}
	}

	private void SetEmptyAllPotion() {
		for (int i = 0; i < SelectPotionItems.Length; i++) {
			SelectPotionItems[i].SetEmpty();
		}

		emptyAllButton.isEnabled = false;
	}

	private List<ItemInfo> GetSelectedItemList() {
		List<ItemInfo> selectedItemList = new List<ItemInfo>();

		for (int i = 0; i < SelectPotionItems.Length; i++) {
			SelectPotionItem item = SelectPotionItems[i];
			if (item.IsEmpty()) {
				continue;
			}

			selectedItemList.Add(item.GetItem());
		}

		return selectedItemList;
	}

	/// <summary>
	/// Remembers which slot was clicked and opens the picker with the currently chosen items.
	/// OnResult later fills that slot.
	/// </summary>
	public void SetSelected(SelectPotionItem item) {
		selectedPotionItem = item;
		SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.SelectPotionUI, GetSelectedItemList());
	}

	/// <summary>
	/// Only a Confirm from the potion picker changes anything. Cancelling leaves the remembered
	/// slot untouched.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go) {
		if (messageBoxType == eMessageBoxType.SelectPotionUI) {
			if (result == eMessageBoxResult.Confirm) {
				selectedPotionItem.Init(SingletonMono_Destroyable<SelectPotionUI>.Instance.GetSelectedItem().GetItem());
				CheckEnableEmptyAllButton();
			}
		}
	}
}
