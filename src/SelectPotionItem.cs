/*
 * One slot in a dungeon potion loadout: it shows an assigned potion's icon with a remove button,
 * or it stays blank. It reports to whichever of two world map dungeon screens was set last through
 * SetParent. Each overload clears the other reference, so only one parent is held. Clicking a
 * blank slot asks that parent to select it, clicking a filled slot shows a tooltip, and removing
 * empties the slot and asks the parent to recheck its empty-all button.
 */
using UnityEngine;

public class SelectPotionItem : MonoBehaviour
{
    public UISprite icon;
    public GameObject remove;

	/// <summary>
	/// After a SetParent call exactly one of these is non-null. Every branch below tests only
	/// worldMapInfinityDungeon for null.
	/// </summary>
	private WorldMapDungeon worldMapDungeon;
	private WorldMapInfinityDungeon worldMapInfinityDungeon;
    private ItemInfo item;

    /// <summary>
    /// While true, OnClick_ItemInfo returns at once. SetEnable clears it but does not show the
    /// remove button again; only the next Init does that.
    /// </summary>
    private bool isDisable;
   
    public void Init(ItemInfo item)
    {
        this.item = item;

        icon.atlas = item.GetAtlas();
        icon.spriteName = item.GetSprite();

        remove.SetActive(true);
        icon.gameObject.SetActive(true);
    }

	public void SetParent(WorldMapDungeon worldMapDungeon)
	{
		this.worldMapDungeon = worldMapDungeon;
		this.worldMapInfinityDungeon = null;
	}

	public void SetParent(WorldMapInfinityDungeon worldMapInfinityDungeon)
	{
		this.worldMapInfinityDungeon = worldMapInfinityDungeon;
		this.worldMapDungeon = null;
	}

    public void SetEmpty()
    {
        item = null;

        icon.gameObject.SetActive(false);
        remove.SetActive(false);

		if (worldMapInfinityDungeon == null)
		{
		    worldMapDungeon.CheckEnableEmptyAllButton();
		}
		else
		{
		    worldMapInfinityDungeon.CheckEnableEmptyAllButton();
		}
    }

	/// <summary>
	/// A slot counts as empty whenever item is null, which holds before any Init and after
	/// SetEmpty.
	/// </summary>
	public bool IsEmpty()
	{
		return item == null;
	}

	public ItemInfo GetItem()
	{
		return item;
	}

    public void SetDisable()
    {
        remove.SetActive(false);

        isDisable = true;
    }

    public void SetEnable()
    {
        isDisable = false;
    }

    public void OnClick_ItemInfo()
    {
        if (isDisable)
        {
            return;
        }

        SoundManager.PlayButtonClick();

        if (IsEmpty())
		{
			if (worldMapInfinityDungeon == null)
			{
	            worldMapDungeon.SetSelected(this);
			}
			else
			{
	            worldMapInfinityDungeon.SetSelected(this);
			}
        }
        else
        {
            ToolTip.Instance.Show(item, icon.gameObject, ePosDirection.Center);
        }
    }

    public void OnClick_Remove()
    {
        SoundManager.PlayButtonClick();

        SetEmpty();
    }
}
