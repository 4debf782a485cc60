/*
 * Shows a popup with the details of one item and runs the actions the player can take on it. Show
 * stores the item, refreshes its data and calls UpdateInfo, which rebuilds every label, the stat
 * text and which buttons are visible from that stored item. The click handlers all act on the same
 * stored item, so Show must run before any of them. Actions that need confirmation open a message
 * box with this object as receiver, and OnResult finishes them. When the world map is showing, the
 * item belongs to storage rather than the inventory, most action buttons are hidden, and hiding
 * also reopens the storage UI.
 */
using UnityEngine;

using Sysanex;

/// <summary>
/// Implements iMessageBox so that message boxes opened with this object report their outcome back
/// through OnResult.
/// </summary>
public class DetailItemInfo : MonoBehaviour, iMessageBox
{
	/// <summary>
	/// Inner panel of the popup; IsShow reports its state, and Hide turns it off apart from the
	/// root gameObject.
	/// </summary>
	public GameObject window;

	public UISprite lockIcon;
	public UILabel title;
	public UISprite icon;
	public UISprite qualityFrame;
	public UILabel reinforce;

	public GameObject countContainer;
	public UILabel count;

	public UILabel content;
	public UILabel statInfo;

	/// <summary>
	/// Socket labels and buttons are optional: UpdateInfo checks socketCreateLabel or
	/// itemSocketCreateButton for null to skip all socket UI, so these fields should be assigned
	/// together or all left empty.
	/// </summary>
	public UILabel socketCreateLabel;
	public UILabel socketEquipLabel;

	public UILabel reinforceLabel;
	public UILabel reinforceJewelryLabel;
	public UILabel promoteLabel;
	public UILabel synthesisLabel;
	public UILabel convertLabel;
	public UILabel combinationLabel;
	public UILabel button1Label;
	public UILabel button2Label;
	public UILabel buttonUpgradeLabel;

	public UIButton buttonUpgradeFrame;
	public GameObject button1;
	public GameObject button2;
	public GameObject button3;

	public UIButton button1Frame;
	public UIButton button2Frame;

	public GameObject itemSocketCreateButton;
	public GameObject itemSocketEquipButton;
	public GameObject itemReinforceButton;
	public GameObject itemReinforceJewelryButton;
	public GameObject itemPromotionButton;
	public GameObject itemSynthesisButton;
	public GameObject itemConvertButton;
	public GameObject itemCombinationButton;

	// ItemReinforce
	public UIButton socketCreateButton;
	public UIButton socketEquipButton;
	public UIButton reinforceButton;
	public UIButton reinforceJewelryButton;
	public UIButton promotionButton;
	public UIButton synthesisButton;
	public UIGrid grid;
	public GameObject itemReinforceFrame;

	public UISprite frame;

	// Jewelry
	public GameObject socketContainer;
	public GameObject socketItemContainer;
	public UISprite socketIcon;
	public UILabel socketReinforce;

	public UIGrid normalButtonGrid;

	/// <summary>
	/// Item on display; it is set only by Show and is read by every handler and by OnResult.
	/// </summary>
	ItemInfo item;

	public void Show(ItemInfo item)
	{
		gameObject.SetActive(true);
		window.SetActive(true);

		this.item = item;

		// Clears any tutorial arrow from earlier use; UpdateInfo may show a new one further down.
		SelectArrow.Instance.DoHide();

		Util.SetFrameHeight(frame);

		// The item's data is refreshed here so that UpdateInfo reads current values.
		item.SetData();
		item.ResetLoadedString();
		UpdateInfo();
	}

	/// <summary>
	/// Rebuilds the whole popup from item and is called again after each change to the item. It
	/// first hides every action button and then re-enables only the ones that apply, so nothing
	/// carries over from the previous item.
	/// </summary>
	public void UpdateInfo()
	{
		if (socketContainer != null)
		{
			socketContainer.SetActive(item.HasSocket());
			socketItemContainer.SetActive(item.HasSocketItem());
			if (item.HasSocketItem())
			{
				socketIcon.spriteName = item.GetSocketItemSprite();
				// A level of zero shows no badge; level 3, for example, shows "+3".
				if (item.GetSocketItemReinforceLevel() == 0)
				{
					socketReinforce.text = string.Empty;
				}
				else
				{
					socketReinforce.text = string.Format("+{0}", item.GetSocketItemReinforceLevel());
				}
			}
		}

		icon.atlas = item.GetAtlas();
		icon.spriteName = item.GetSprite();

		// Equipment always gets the grade C frame whatever its itemQuality; other item types use
		// their own quality.
		if (item.itemType == eItemType.Equipment)
		{
			qualityFrame.spriteName = Util.GetItemQualityFrame(eItemQuality.C);
		}
		else
		{
			qualityFrame.spriteName = Util.GetItemQualityFrame(item.itemQuality);
		}

		if (item.reinforceLevel == 0)
		{
			reinforce.text = string.Empty;
		}
		else
		{
			reinforce.text = string.Format("+{0}", item.reinforceLevel);
		}

		// Stackable items show a count badge, and the title repeats the count with a unit word
		// after the name, e.g. a stack of 5 gives "Name(5 …)".
		countContainer.SetActive(item.canStack);
		if (item.canStack)
		{
			count.text = item.count.ToString();

			title.text = string.Format("{0}({1} {2})", item.GetItemName(), item.count, Locale.Text("개"));
		}
		else
		{
			title.text = item.GetItemName();
		}

		if (socketCreateLabel != null)
		{
			socketCreateLabel.text = Locale.Text("소켓 생성");
			reinforceJewelryLabel.text = Locale.Text("보석 강화");

			// Socket buttons start hidden; they come back below only for equipment that can have
			// or already has a socket.
			itemSocketCreateButton.SetActive(false);
			itemSocketEquipButton.SetActive(false);
			itemReinforceJewelryButton.SetActive(false);
		}
		reinforceLabel.text = Locale.Text("강화");
		promoteLabel.text = Locale.Text("승급");
		synthesisLabel.text = Locale.Text("합성");
		convertLabel.text = Locale.Text("변환");
		combinationLabel.text = Locale.Text("조합");
		buttonUpgradeLabel.text = Locale.Text("업그레이드 정보");

		// Every action button is reset to hidden and the upgrade-info button disabled before the
		// item type decides what to show.
		itemReinforceButton.SetActive(false);
		itemPromotionButton.SetActive(false);
		itemSynthesisButton.SetActive(false);
		itemConvertButton.SetActive(false);
		itemCombinationButton.SetActive(false);
		buttonUpgradeFrame.isEnabled = false;
		if (item.IsEquipmentItem() == true)
		{
			buttonUpgradeFrame.isEnabled = true;
			itemReinforceButton.SetActive(true);
			itemPromotionButton.SetActive(true);
			itemSynthesisButton.SetActive(true);

			if (itemSocketCreateButton != null)
			{
				// Socket creation is offered only when the item can have a socket and has none.
				// The equip button appears once a socket exists, and its label switches between
				// unequip and equip depending on whether a jewel is in it.
				if (item.CanHasSocket() == true && item.HasSocket() == false)
				{
					itemSocketCreateButton.SetActive(true);
				}
				if (item.HasSocket() == true)
				{
					itemSocketEquipButton.SetActive(true);
					if (item.HasSocketItem() == true)
					{
						socketEquipLabel.text = Locale.Text("보석 장착 해제");
					}
					else
					{
						socketEquipLabel.text = Locale.Text("보석 장착");
					}
				}
			}

			button1.SetActive(true);
			button2.SetActive(true);
			button3.SetActive(true);
			reinforceButton.isEnabled = item.CanReinforce();
			promotionButton.isEnabled = item.CanPromote();
			// Synthesis is enabled by the same CanPromote check as promotion.
			synthesisButton.isEnabled = item.CanPromote();

			string type = string.Empty;
			// Runes and jewels show only the item type. Weapons and armor add the equipment type
			// and their weapon or armor subtype in parentheses, and other equipment shows item
			// type and equipment type joined by a dash.
			if (item.IsRune() == true || item.IsJewel() == true)
			{
				type = string.Format("{0}: {1}", Locale.Text("아이템 유형"), item.GetItemTypeString());
			}
			else if (item.IsWeapon() == true)
			{
				type = string.Format("{0}: {1}-{2}({3})", Locale.Text("아이템 유형"), item.GetItemTypeString(), item.GetEquipmentTypeString(), item.GetWeaponTypeString());
			}
			else if (item.IsArmor() == true)
			{
				type = string.Format("{0}: {1}-{2}({3})", Locale.Text("아이템 유형"), item.GetItemTypeString(), item.GetEquipmentTypeString(), item.GetArmorTypeString());
			}
			else
			{
				type = string.Format("{0}: {1}-{2}", Locale.Text("아이템 유형"), item.GetItemTypeString(), item.GetEquipmentTypeString());
			}
			string quality = string.Format(Locale.Text("아이템 품질 등급: {0} 등급"), item.GetItemQualityBBCode());
			string reinforceLevel = string.Format(Locale.Text("아이템 강화 레벨: +{0}"), item.reinforceLevel);

			// Runes and jewels get three lines: type, quality and reinforce level. Other equipment
			// adds battle power as a fourth line, and jewels then also append their tooltip.
			if (item.IsRune() == true || item.IsJewel() == true)
			{
				content.text = string.Format("{0}\r\n{1}\r\n{2}", type, quality, reinforceLevel);
			}
			else
			{
				string battlePower = string.Format(Locale.Text("전투력: {0}"), item.GetItemBattlePower().ToNumberFormat());

				content.text = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", type, quality, reinforceLevel, battlePower);
			}

			if (item.IsJewel() == true)
			{
				content.text = string.Format("{0}\r\n{1}", content.text, item.tooltip);
			}

			// Walks every stat type from Attack up to Max and every calc type from Value up to
			// Max, skipping pairs the item lacks. Value entries show the formatted stat; other
			// calc types show a percentage with its absolute bonus. Jewels also get a grey rating
			// out of 10.
			statInfo.text = string.Empty;
			for (int i = (int)eStatType.Attack; i < (int)eStatType.Max; ++i)
			{
				eStatType statType = (eStatType)i;
				for (int j = (int)eStatValueCalcType.Value; j < (int)eStatValueCalcType.Max; ++j)
				{
					eStatValueCalcType calcType = (eStatValueCalcType)j;

					if (item.IsExistStat(statType, calcType) == false)
						continue;

					if (calcType == eStatValueCalcType.Value)
					{
						if (item.IsJewel() == true)
						{
							statInfo.text += string.Format("{0}: [00FF00]{1}[-] [9F9F9F]({2}: {3}/10)[-]", Util.GetStatName(statType, item.itemID), Singleton<StatData>.Instance.GetStatString(statType, item, calcType, true), Locale.Text("등급"), item.GetStatRatingString(statType, item.GetStatIndex(statType)));
						}
						else
						{
							statInfo.text += string.Format("{0}: [00FF00]{1}[-]", Util.GetStatName(statType, item.itemID), Singleton<StatData>.Instance.GetStatString(statType, item, calcType, true));
						}
					}
					else
					{
						if (item.IsJewel() == true)
						{
							statInfo.text += string.Format("{0}: [00FF00]+{1}%(+{2})[-] [9F9F9F]({3}: {4}/10)[-]", Util.GetStatName(statType, item.itemID), item.GetStatLongValue(statType, calcType), Util.ToLong(item.GetStatLongValue(statType, eStatValueCalcType.Value) * (item.GetStatLongValue(statType, eStatValueCalcType.Percentage) / 100f)).ToNumberFormat(), Locale.Text("등급"), item.GetStatRatingString(statType, item.GetStatIndex(statType)));
						}
						else
						{
							// The absolute bonus is the Value stat times the Percentage stat
							// divided by 100, converted to long. For example, Value 200 and
							// Percentage 15 show "+15%(+30)". The Percentage stat is used whatever
							// calcType the loop is on.
							statInfo.text += string.Format("{0}: [00FF00]+{1}%(+{2})[-]", Util.GetStatName(statType, item.itemID), item.GetStatLongValue(statType, calcType), Util.ToLong(item.GetStatLongValue(statType, eStatValueCalcType.Value) * (item.GetStatLongValue(statType, eStatValueCalcType.Percentage) / 100f)).ToNumberFormat());
						}
					}

					// A line break follows each shown entry unless its stat type is the last one
					// before Max, so entries of that last type get no break.
					if (i + 1 < (int)eStatType.Max)
					{
						statInfo.text += string.Format("\r\n");
					}
				}
			}

			// Appends a section for the jewel set in the socket: a header line with its name, then
			// its stats in the same layout as above, always with ratings. Stat names are still
			// looked up with the host item's itemID.
			if (itemSocketCreateButton != null && item.HasSocketItem() == true)
			{
				var socketItem = item.GetSocketItem();
				statInfo.text += string.Format("\r\n{0}: {1}\r\n", Locale.Text("소켓"), socketItem.GetItemNameBBCode());

				for (int i = (int)eStatType.Attack; i < (int)eStatType.Max; ++i)
				{
					eStatType statType = (eStatType)i;
					for (int j = (int)eStatValueCalcType.Value; j < (int)eStatValueCalcType.Max; ++j)
					{
						eStatValueCalcType calcType = (eStatValueCalcType)j;

						if (socketItem.IsExistStat(statType, calcType) == false)
							continue;

						if (calcType == eStatValueCalcType.Value)
						{
							statInfo.text += string.Format("{0}: [00FF00]{1}[-] [9F9F9F]({2}: {3}/10)[-]", Util.GetStatName(statType, item.itemID), Singleton<StatData>.Instance.GetStatString(statType, socketItem, calcType, true), Locale.Text("등급"), socketItem.GetStatRatingString(statType, socketItem.GetStatIndex(statType)));
						}
						else
						{
							statInfo.text += string.Format("{0}: [00FF00]+{1}%(+{2})[-] [9F9F9F]({3}: {4}/10)[-]", Util.GetStatName(statType, item.itemID), socketItem.GetStatLongValue(statType, calcType), Util.ToLong(socketItem.GetStatLongValue(statType, eStatValueCalcType.Value) * (socketItem.GetStatLongValue(statType, eStatValueCalcType.Percentage) / 100f)).ToNumberFormat(), Locale.Text("등급"), socketItem.GetStatRatingString(statType, socketItem.GetStatIndex(statType)));
						}

						if (i + 1 < (int)eStatType.Max)
						{
							statInfo.text += string.Format("\r\n");
						}
					}
				}
				// The jewel reinforce button appears only in this branch, enabled by the jewel's
				// own CanReinforce.
				itemReinforceJewelryButton.SetActive(true);
				reinforceJewelryButton.isEnabled = item.GetSocketItem().CanReinforce();
			}

			button1Label.text = Locale.Text("분해");
			// For jewels, button1 is enabled and button2 is hidden. Equipped items disable button1
			// and offer unequip on button2. Unequipped items offer equip, and button1 stays
			// enabled.
			if (item.IsJewel() == true)
			{
				button1Frame.isEnabled = true;
				button2Frame.isEnabled = false;
				button2.SetActive(false);
			}
			else
			{
				button2.SetActive(true);
				if (item.IsEquipped() == true)
				{
					button1Frame.isEnabled = false;
					button2Frame.isEnabled = true;
					button2Label.text = Locale.Text("장착 해제");
				}
				else
				{
					button1Frame.isEnabled = true;
					button2Label.text = Locale.Text("장착");

					if (item.itemType == eItemType.Equipment)
					{
						// Equipment can be equipped from here only while the character inventory
						// panel is open and reports it can take the item; otherwise the button
						// stays disabled.
						if (CharacterInventoryUI.Instance.IsShow() == true)
						{
							button2Frame.isEnabled = CharacterInventoryUI.Instance.CanEquipItem(item);
						}
						else
						{
							button2Frame.isEnabled = false;
						}
					}
					else if (item.itemType == eItemType.Rune)
					{
						button2Frame.isEnabled = true;

						// 튜토리얼
						if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.RuneEquip)
						{
							// Tutorial step: during the rune-equip mission the arrow points at the
							// equip button. The equip handler hides it and completes the mission.
							SelectArrow.Instance.DoShow(button2Frame.gameObject, 300);
						}
					}

					// 튜토리얼
					if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.ItemReinforce)
					{
						// During the reinforce mission the arrow points at the reinforce frame;
						// OnResult shows it again after a confirmed reinforce.
						SelectArrow.Instance.DoShow(itemReinforceFrame, 300);
					}
				}
			}
		}
		else
		{
			button1Label.text = Locale.Text("분해");

			// Consumables show their consume subtype in parentheses, unless that subtype string is
			// empty. A duration line is added only when duration is above zero.
			if (item.itemType == eItemType.Consumeable)
			{
				var type = string.Format("{0}: {1}({2})", Locale.Text("아이템 유형"), item.GetItemTypeString(), item.GetConsumeTypeString());
				if(item.GetConsumeTypeString() == string.Empty)
				{
					type = string.Format("{0}: {1}", Locale.Text("아이템 유형"), item.GetItemTypeString());
				}
				if (item.duration > 0)
				{
					var disabledTime = string.Format(Locale.Text("지속 시간: {0}분"), item.GetDurationMinute());
					content.text = string.Format("{0}\r\n{1}", type, disabledTime);
				}
				else
				{
					content.text = string.Format("{0}", type);
				}
			}
			else
			{
				// Other non-equipment items show convert and combination buttons as the item
				// allows, together with type and quality lines.
				itemConvertButton.SetActive(item.CanConvert());
				itemCombinationButton.SetActive(item.CanCombination());

				var type = string.Format("{0}: {1}", Locale.Text("아이템 유형"), item.GetItemTypeString());
				var quality = string.Format(Locale.Text("아이템 품질 등급: {0} 등급"), item.GetItemQualityBBCode());
				content.text = string.Format("{0}\r\n{1}", type, quality);
			}

			statInfo.text = item.tooltip;

			// Non-equipment leaves only button2 visible, relabelled as discard; its click leads to
			// the delete confirmation.
			button1Frame.isEnabled = false;
			button2Frame.isEnabled = true;
			button1.SetActive(false);
			button2.SetActive(true);
			button3.SetActive(false);
			button2Label.text = Locale.Text("버리기");
        }

        // The lock icon is refreshed on every rebuild, since the item may have changed since the
        // last time.
        UpdateItemLock();

		// Grids are repositioned after all visibility changes so the visible buttons close up any
		// gaps.
		grid.Reposition();
		if (normalButtonGrid != null)
		{
			normalButtonGrid.Reposition();
		}

		// On the world map the action buttons are hidden last, overriding the choices made above.
		if (WorldMap.Instance.IsShow() == true)
		{
			AllButtonHide();
		}
	}

	/// <summary>
	/// Hides the main action buttons and button1/button3. Button2 and the socket buttons are left
	/// as they are.
	/// </summary>
	void AllButtonHide()
	{
		itemReinforceButton.SetActive(false);
		itemPromotionButton.SetActive(false);
		itemSynthesisButton.SetActive(false);
		itemConvertButton.SetActive(false);
		itemCombinationButton.SetActive(false);

		button1.SetActive(false);
		button3.SetActive(false);
	}


	/// <summary>
	/// Picks the locked or unlocked sprite from itemLock. It also copies that sprite into the
	/// button's normalSprite, so the button does not switch back to the previous sprite when its
	/// hover or press state resets.
	/// </summary>
	void UpdateItemLock()
	{
		// 아이템 잠금 설정
		if (item.itemLock)
		{
			lockIcon.spriteName = "icon_rock_on1";
		}
		else
		{
			lockIcon.spriteName = "icon_rock_off1";
		}
		lockIcon.GetComponent<UIButton>().normalSprite = lockIcon.spriteName;
	}

	public void OnClick_ItemLock()
	{
		SoundManager.PlayButtonClick();

		// Flips the lock on the item itself, then refreshes the icon, the character panel if it is
		// open, and the item's slot.
		item.itemLock = !item.itemLock;

		UpdateItemLock();

		if (CharacterInventoryUI.Instance.IsShow())
		{
			CharacterInventoryUI.Instance.characterInfoItem.UpdateInfo();
		}
		item.itemSlot.UpdateInfo();
	}

	public void OnClick_CreateSocket()
	{
		SoundManager.PlayButtonClick();

		// Asks the player to confirm spending 500 of the Jewel asset; on Confirm, OnResult calls
		// DoCreateSocket.
		MessageBoxManager.Instance.Show(this, eMessageBoxType.NeedAssetQuestion, eAssetType.Jewel, 500, Locale.Text("소켓 생성"), Locale.Text("해당 아이템에 소켓을 생성할까요?"), Locale.Text("취소"), Locale.Text("소켓 생성"));
	}

	/// <summary>
	/// Reached only from a confirmed NeedAssetQuestion in OnResult; the popup and the slot are
	/// refreshed after the socket is made.
	/// </summary>
	void DoCreateSocket()
	{
		item.DoMakeSocket();
		UpdateInfo();
		item.itemSlot.UpdateInfo();
	}

	/// <summary>
	/// With a jewel in the socket, the jewel goes back to the inventory; a full inventory only
	/// shows a toast and returns. With an empty socket, a selection box opens; the chosen jewel
	/// arrives through SetSocketItem. UpdateInfo runs in both branches, including right after the
	/// box opens.
	/// </summary>
	public void OnClick_EquipSocket()
	{
		SoundManager.PlayButtonClick();

		// 탈착
		if (item.HasSocketItem() == true)
		{
			if (InventoryManager.Instance.IsFullInventory() == true)
			{
				Toast.Instance.Show(eToastType.NormalMessage, eToastMessage.FullInventory, 2.3f);
				return;
			}

			var socketItem = item.GetSocketItem();
			// The jewel is added to the inventory before the socket is emptied, using the
			// reference taken just before.
			InventoryManager.Instance.AddItem(socketItem);
			item.SetEmptySocketItem();
			UpdateHeroInfo();
		}
		// 장착
		else
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.SocketItemSelect, item);
		}

		UpdateInfo();
		item.itemSlot.UpdateInfo();
    }

    /// <summary>
    /// Refreshes the character panel's item info without checking whether that panel is showing.
    /// </summary>
    void UpdateHeroInfo()
    {
		CharacterInventoryUI.Instance.characterInfoItem.UpdateInfo();
	}

	/// <summary>
	/// A copy of the jewel is made before the original leaves the inventory, and the copy is what
	/// goes into the socket.
	/// </summary>
	public void SetSocketItem(ItemInfo jewelryItem)
	{
		// 보석은 인벤토리에서 제거
		ItemInfo copy = jewelryItem.ShallowCopy(true);
		InventoryManager.Instance.RemoveItem(jewelryItem);
		// 장착
		item.SetSocketItem(copy);
		UpdateInfo();
		item.itemSlot.UpdateInfo();
	}

	public void OnClick_Reinforce()
	{
		SoundManager.PlayButtonClick();

		// Below the reinforce cap the reinforce box opens; e.g. with a cap of 10, level 7 opens
		// it. At the cap, a toast is shown, and when CanReinforce is false the toast also points
		// to promotion or synthesis.
		if (item.reinforceLevel < item.GetReinforceMaxLevelForUpgrade())
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemReinforce, item);
		}
		else
		{
			if (item.CanReinforce() == true)
			{
				Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("강화 레벨이 최대치입니다."), 0, 2.3f);
			}
			else
			{
				Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("강화 레벨이 최대치입니다.\r\n승급 혹은 합성을 통해 다음 등급으로 업그레이드하세요."), 0, 2.3f);
			}
		}
	}

	public void OnClick_ReinforceJewelry()
	{
		SoundManager.PlayButtonClick();

		var socketItem = item.GetSocketItem();
		if (socketItem.reinforceLevel < socketItem.GetReinforceMaxLevelForUpgrade())
		{
			// The level checks use the jewel's values, while the box gets the host item plus an
			// extra true argument.
			MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemReinforce, item, true);
		}
		else
		{
			if (socketItem.CanReinforce() == true)
			{
				Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("강화 레벨이 최대치입니다."), 0, 2.3f);
			}
			else
			{
				Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("강화 레벨이 최대치입니다.\r\n승급 혹은 합성을 통해 다음 등급으로 업그레이드하세요."), 0, 2.3f);
			}
		}
	}

	public void OnClick_Promote()
	{
		SoundManager.PlayButtonClick();

		// Promotion opens only when CanItemPromotion allows it. Otherwise the toast says either
		// that the quality is already at maximum, or which reinforce level is needed, using
		// GetReinforceMaxLevelForUpgrade.
		if (item.CanItemPromotion() == true)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemPromotion, item);
		}
		else
		{
			if (item.IsMaxItemQuality() == true)
			{
				Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("더 이상 승급할 수 없습니다."), 0, 2.3f);
			}
			else
			{
				Toast.Instance.Show(eToastType.NormalMessage, string.Format(Locale.Text("승급하기 위한 강화 레벨이 부족합니다.(강화 레벨 +{0} 필요)"), item.GetReinforceMaxLevelForUpgrade()), 0, 2.3f);
			}
		}
	}

	public void OnClick_Synthesis()
	{
		SoundManager.PlayButtonClick();

		// Uses the same checks as promotion but opens the synthesis box and has its own toast
		// texts.
		if (item.CanItemPromotion() == true)
		{
			MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemSynthesis, item);
		}
		else
		{
			if (item.IsMaxItemQuality() == true)
			{
				Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("더 이상 합성할 수 없습니다."), 0, 2.3f);
			}
			else
			{
				Toast.Instance.Show(eToastType.NormalMessage, string.Format(Locale.Text("합성하기 위한 강화 레벨이 부족합니다.(강화 레벨 +{0} 필요)"), item.GetReinforceMaxLevelForUpgrade()), 0, 2.3f);
			}
		}
	}

	public void OnClick_Convert()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemConvert, item);
	}

	public void OnClick_Button1()
	{
		SoundManager.PlayButtonClick();

		// Only unequipped equipment opens the single-item sell box; other items only write a debug
		// log line.
		if (item.IsEquipmentItem() == true)
		{
			if (item.IsEquipped() == false)
			{
				MessageBoxManager.Instance.Show(this, eMessageBoxType.SingleItemSell, item);
			}
		}
		else
		{
			Debug.Log("사용");
		}
	}

	public void OnClick_Button2()
	{
		// On the world map, clicks are ignored while a message box is active; this happens before
		// the click sound plays.
		if (WorldMap.Instance.IsShow() == true)
		{
			if (MessageBoxManager.Instance.IsActiveMessageBox() == true)
			{
				return;
			}
		}

		SoundManager.PlayButtonClick();

		if (item.IsEquipmentItem() == true)
		{
			if (item.IsEquipped() == true)
			{
				if (item.IsRune() == true)
				{
					// Unequipping a rune needs a free inventory slot. A copy is taken before the
					// rune leaves the rune inventory, and that copy is added to the inventory.
					if (InventoryManager.Instance.GetEmptySlotCount() == 0)
					{
						Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("인벤토리에 비어있는 슬롯이 없어 룬을 장착 해제할 수 없습니다."), 0, 2.3f);
					}
					else
					{
						var copyItem = item.ShallowCopy(true);
						RuneInventoryManager.Instance.RemoveItem(item);
						InventoryManager.Instance.AddItem(copyItem);
						if (CharacterInventoryUI.Instance.IsShow())
						{
							CharacterInventoryUI.Instance.characterInfoItem.UpdateInfo();
						}
						Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("룬을 장착 해제 했습니다."), 0, 2.3f);

						this.Hide();
						InventoryUI.Instance.JustShow(false);
					}
				}
				else
				{
					if (InventoryManager.Instance.GetEmptySlotCount() == 0)
					{
						Toast.Instance.Show(eToastType.NormalMessage, eToastMessage.FullInventory, 2.3f);
					}
					else
					{
						// Non-rune unequip goes to the character panel, which does the actual
						// move.
						CharacterInventoryUI.Instance.characterInfoItem.RemoveItem(item);
						Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템을 장착 해제 했습니다."), 0, 2.3f);

						this.Hide();
						InventoryUI.Instance.JustShow(false);
					}
				}
			}
			else
			{
				if (item.IsRune() == true)
				{
					// Equipping a rune needs a free rune slot. The copy goes into the rune
					// inventory and the original leaves the inventory, and the rune-equip mission
					// is completed here.
					if (RuneInventoryManager.Instance.GetEmptySlotCount() == 0)
					{
						Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("비어있는 룬 슬롯이 없습니다."), 0, 2.3f);
					}
					else
					{
						var copyItem = item.ShallowCopy(true);
						RuneInventoryManager.Instance.AddItem(copyItem, false);
						InventoryManager.Instance.RemoveItem(item);
						if (CharacterInventoryUI.Instance.IsShow())
						{
							CharacterInventoryUI.Instance.characterInfoItem.UpdateInfo();
						}
						// 로컬 퀘스트
						if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.RuneEquip)
						{
							SelectArrow.Instance.DoHide();
							MissionManager.Instance.SetCompleteCurrentMission();
						}
						Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("룬을 장착 했습니다."), 0, 2.3f);

						this.Hide();
						InventoryUI.Instance.JustShow(false);
					}
				}
				else
				{
					// Non-rune equipping goes to the character panel; button2 is enabled for this
					// only while that panel is showing.
					CharacterInventoryUI.Instance.characterInfoItem.SetSingleEquipItem(item);
					Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("아이템을 장착 했습니다."), 0, 2.3f);

					this.Hide();
					InventoryUI.Instance.JustShow(false);
				}
			}
		}
		else
		{
			// Discarding needs confirmation; OnResult calls DoItemDelete on Confirm.
			MessageBoxManager.Instance.Show(this, eMessageBoxType.SimpleConfirm, Locale.Text("아이템을 버리면 복구할 수 없습니다.\r\n아이템을 정말 버릴까요?"));
		}
	}

	public void OnClick_UpgradeInfo()
	{
		SoundManager.PlayButtonClick();

		MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemUpgradeInfo, item);
	}

	/// <summary>
	/// Always hides the window. The root object is deactivated, and storage shown again, only when
	/// the root is active and the world map is showing; otherwise the root stays active.
	/// </summary>
	public void Hide()
	{
		window.SetActive(false);
		if (gameObject.activeSelf == true)
		{
			if (WorldMap.Instance.IsShow())
			{
				gameObject.SetActive(false);
				StorageUI.Instance.Show(false);
			}
		}
	}

	/// <summary>
	/// Both branches hide the popup. Off the world map it also refreshes the inventory, clears the
	/// tutorial arrow and shows the quest arrow again.
	/// </summary>
	public void Close()
    {
        if (WorldMap.Instance.IsShow())
        {
           Hide();
        }
		else
		{
			Hide();
			InventoryUI.Instance.JustShow(false);
			SelectArrow.Instance.DoHide();

			InventoryUI.Instance.ShowQuestArrow();
		}
    }

	public void OnClick_Close()
	{
		SoundManager.PlayButtonClick();

		Close();
	}

	/// <summary>
	/// The item is removed from storage on the world map and from the inventory elsewhere, where
	/// the inventory view is also refreshed. The popup hides in both cases.
	/// </summary>
	void DoItemDelete()
	{
		if (WorldMap.Instance.IsShow() == true)
		{
			StorageManager.Instance.RemoveItem(item);
		}
		else
		{
			InventoryManager.Instance.RemoveItem(item);
			InventoryUI.Instance.JustShow(false);
		}

		Hide();
	}

	public ItemInfo GetItem()
	{
		return item;
	}

	/// <summary>
	/// Reports the window's state, not the root object's.
	/// </summary>
	public bool IsShow()
	{
		return window.activeSelf;
	}

	#region iMessageBox
	/// <summary>
	/// Handles results by message box type and acts only on Confirm: delete the item, show the
	/// reinforce tutorial arrow again, create the socket, or refresh the character panel after a
	/// jewel is picked. Other types are ignored.
	/// </summary>
	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
		if (messageBoxType == eMessageBoxType.SimpleConfirm)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				DoItemDelete();
			}
		}
		else if (messageBoxType == eMessageBoxType.ItemReinforce)
		{
			// 튜토리얼
			if (result == eMessageBoxResult.Confirm)
			{
				if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.ItemReinforce)
				{
					SelectArrow.Instance.DoShow(itemReinforceFrame, 300);
				}
			}
		}
		else if (messageBoxType == eMessageBoxType.NeedAssetQuestion)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				DoCreateSocket();
			}
		}
		else if (messageBoxType == eMessageBoxType.SocketItemSelect)
		{
			if (result == eMessageBoxResult.Confirm)
			{
				UpdateHeroInfo();
			}
		}
	}
	#endregion
}
