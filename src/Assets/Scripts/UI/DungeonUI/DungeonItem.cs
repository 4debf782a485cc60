/*
 * One entry in the dungeon list: icon, name and the possible drops of quality B, A and S, each
 * with its own tooltip button, plus an enter button that opens the dungeon level picker in PvPUI.
 */
using UnityEngine;


using Sysanex;

public class DungeonItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel title;
	public UILabel rewardLabel;
	public UIGrid rewardGrid;
	public UISprite[] dropIcon;
	public GameObject enterFrame;
	private DungeonInfo dungeon = null;
	/// <summary>
	/// Slot 0 holds the B drop, 1 the A drop and 2 the S drop, matching dropIcon and the three
	/// reward click handlers.
	/// </summary>
	private ItemInfo[] dropItem = new ItemInfo[3];

	public void Init(DungeonInfo dungeon)
	{
		this.dungeon = dungeon;

		dropItem[0] = dungeon.GetDropItem(eItemQuality.B);
		dropItem[1] = dungeon.GetDropItem(eItemQuality.A);
		dropItem[2] = dungeon.GetDropItem(eItemQuality.S);
		
		icon.atlas = dungeon.GetAtlas();
		icon.spriteName = dungeon.GetIcon();
		title.text = dungeon.GetName();

		rewardLabel.text = string.Format("{0}:", Locale.Text("획득 가능 보상"));

		// dropIcon needs at least three entries, one per drop slot.
		for (int i = 0; i < dropItem.Length; i++)
		{
			dropIcon[i].atlas = dropItem[i].GetAtlas();
			dropIcon[i].spriteName = dropItem[i].GetSprite();
		}
	}
	
	public void OnClick_Enter()
	{
		SoundManager.PlayButtonClick();
		// The PvP menu is queued for the back button before the level picker opens.
		SingletonMono_Destroyable<DeviceManager>.Instance.AddBackMenuQueue(eMainManu.PvP);
		SingletonMono_Destroyable<PvPUI>.Instance.ShowSelectDungeonLevel(dungeon);
	}
	
	public void OnClick_Reward1()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(dropIcon[0].gameObject, dropItem[0].GetItemShortTooltip());
	}
	
	public void OnClick_Reward2()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(dropIcon[1].gameObject, dropItem[1].GetItemShortTooltip());
	}
	
	public void OnClick_Reward3()
	{
		SoundManager.PlayButtonClick();
		SingletonMono_Destroyable<ToolTip>.Instance.Show(dropIcon[2].gameObject, dropItem[2].GetItemShortTooltip());
	}
}
