/*
 * Shows one dungeon level row with the boss icon, the three reward tiers with counts and drop
 * rates, and an enter button that starts the run. Init builds the row for a given dungeon and
 * level. OnClick_Enter checks the ticket, locks every row's button through the PvP screen, starts
 * the dungeon, and moves the menus to the DPS view. The reward buttons show tooltips for the
 * matching tier.
 */
using Sysanex;
using UnityEngine;

public class SelectDungeonLevelItem : UnityEngine.MonoBehaviour, iMessageBox
{
	public UISprite icon;

	public UILabel title;

	public UILabel dropRateTitle;

	public UISprite[] dropIcon;

	public UILabel[] dropRateLabel;

	public UISprite ticketIcon;

	public UILabel button;

	public UIButton enterButton;

	private DungeonInfo dungeon;

	private int level;

	private bool enter;

	/// <summary>
	/// Reward items by slot: 0 is quality B, 1 is quality A, and 2 is quality S. The dropIcon and
	/// dropRateLabel arrays use the same order and need at least three entries.
	/// </summary>
	private ItemInfo[] dropItem = new ItemInfo[3];

	public void Init(DungeonInfo dungeon, int level)
	{
		this.dungeon = dungeon;
		this.level = level;
		this.enter = false;
		this.icon.spriteName = dungeon.GetBossIcon();
		this.title.text = string.Format("{0} Lv.{1}", dungeon.GetName(), level);
		this.dropRateTitle.text = string.Format("{0}:", Locale.Text("보상"));
		this.ticketIcon.spriteName = dungeon.GetTicketIcon();
		this.button.text = Locale.Text("던전 입장");
		this.dropItem[0] = dungeon.GetDropItem(eItemQuality.B);
		this.dropItem[1] = dungeon.GetDropItem(eItemQuality.A);
		this.dropItem[2] = dungeon.GetDropItem(eItemQuality.S);
		for (int i = 0; i < this.dropItem.Length; i++)
		{
			this.dropIcon[i].atlas = this.dropItem[i].GetAtlas();
			this.dropIcon[i].spriteName = this.dropItem[i].GetSprite();
		}
		// Tier B shows only its count, while A and S add their drop percentage on a second line
		// inside [sub] markup.
		this.dropRateLabel[0].text = string.Format("x{0}", dungeon.GetDropCount(eItemQuality.B, level));
		this.dropRateLabel[1].text = string.Format("x{0}\r\n[sub]{1}%[sub]", dungeon.GetDropCount(eItemQuality.A, level), dungeon.GetDropRatePercentage(eItemQuality.A, level).ToDecimalPointFormat(0));
		// S rates below 0.1 are passed 2 instead of 1 to ToDecimalPointFormat, so the shown figure
		// keeps more of a very small rate than the normal format would.
		if (dungeon.GetDropRatePercentage(eItemQuality.S, level) < 0.1f)
		{
			this.dropRateLabel[2].text = string.Format("x{0}\r\n[sub]{1}%[sub]", dungeon.GetDropCount(eItemQuality.S, level), dungeon.GetDropRatePercentage(eItemQuality.S, level).ToDecimalPointFormat(2));
		}
		else
		{
			this.dropRateLabel[2].text = string.Format("x{0}\r\n[sub]{1}%[sub]", dungeon.GetDropCount(eItemQuality.S, level), dungeon.GetDropRatePercentage(eItemQuality.S, level).ToDecimalPointFormat(1));
		}
	}

	public void OnClick_Enter()
	{
		SoundManager.PlayButtonClick();
		// Ignored while a battle is finishing.
		if (GameManager.Instance.IsFinishedBattle())
		{
			return;
		}
		if (!Singleton<DataManager>.Instance.IsEnoughAsset(eAssetType.DungeonTicket, 1L))
		{
			// Without at least one dungeon ticket, the row opens a not-enough-asset prompt and
			// nothing starts.
			MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.DungeonTicket, 1L, true);
			return;
		}
		// Every level row is disabled first so no second run can start from the list. The order of
		// the following calls starts the dungeon, clears DPS data for the dungeon game type, and
		// then switches the menus.
		SingletonMono_Destroyable<PvPUI>.Instance.selectDungeonLevel.SetButtonEnable(false);
		GameManager.Instance.StartDungeon(this.dungeon, this.level);
		DPSManager.Instance.DoClear(eGameType.Dungeon);
		MainMenu.Instance.ShowMenu(eMainManu.Hero, false);
		MainMenu.Instance.SetEnable(false);
		HeroUI.Instance.ShowMenu(eHeroMenu.DPS, 2);
		this.enter = true;
		this.enterButton.isEnabled = false;
		// Only this row's button is re-enabled after 1 s, and the other rows stay locked until
		// SetButtonEnable(true) is called elsewhere.
		base.Invoke("EnableButton", 1f);
	}

	private void EnableButton()
	{
		this.enterButton.isEnabled = true;
	}

	public void OnClick_Reward1()
	{
		SoundManager.PlayButtonClick();
		// Each reward button shows the short tooltip for its tier, anchored to that tier's icon.
		ToolTip.Instance.Show(this.dropIcon[0].gameObject, this.dropItem[0].GetItemShortTooltip(), ePosDirection.Auto, false);
	}

	public void OnClick_Reward2()
	{
		SoundManager.PlayButtonClick();
		ToolTip.Instance.Show(this.dropIcon[1].gameObject, this.dropItem[1].GetItemShortTooltip(), ePosDirection.Auto, false);
	}

	public void OnClick_Reward3()
	{
		SoundManager.PlayButtonClick();
		ToolTip.Instance.Show(this.dropIcon[2].gameObject, this.dropItem[2].GetItemShortTooltip(), ePosDirection.Auto, false);
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, UnityEngine.GameObject go)
	{
	}

	public void SetButtonEnable(bool enable)
	{
		this.enterButton.isEnabled = enable;
	}
}
