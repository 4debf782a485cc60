/*
 * Shows one dungeon reward row. Init resolves the reward's item and sets its quality, then writes
 * the icon, the name with an equipment type tag, and a drop-rate and amount line. Clicking the row
 * opens that item's tooltip.
 */
using UnityEngine;

public class WorldMapDungeonRewardItem : MonoBehaviour {
    public UISprite icon;
    public UILabel title;
    public UILabel description;

    WorldMapDungeonRewardInfo reward;
    ItemInfo item;

    public void Init(WorldMapDungeonRewardInfo reward)
    {
        this.reward = reward;
        item = Singleton<ItemData>.Instance.GetItem(reward.asset.itemID);
        item.itemQuality = reward.asset.itemQuility;
        item.SetData();

        string itemTypeString = string.Empty;

        // Only equipment gets a bracketed type tag, with a weapon or armour subtype when there is
        // one; other items show the name alone.
        if (item.IsEquipmentItem() == true)
        {
            if (item.IsWeapon() == true)
            {
                itemTypeString = string.Format("[{0}-{1}({2})]", item.GetItemTypeString(), item.GetEquipmentTypeString(), item.GetWeaponTypeString());
            }
            else if (item.IsArmor() == true)
            {
                itemTypeString = string.Format("[{0}-{1}({2})]", item.GetItemTypeString(), item.GetEquipmentTypeString(), item.GetArmorTypeString());
            }
            else
            {
                itemTypeString = string.Format("[{0}-{1}]", item.GetItemTypeString(), item.GetEquipmentTypeString());
            }
        }
        else
        {
        }

        icon.atlas = item.GetAtlas();
        icon.spriteName = item.GetSprite();

        title.text = string.Format("{0} {1}", item.GetItemNameBBCode(), itemTypeString);
        
        // There are four drop texts: the amount is either fixed or a min~max range, and the rate
        // is either a flat 100% when dropRate is 1 or a percentage plus the player's extra
        // world-dungeon drop rate at one decimal place. For example, a dropRate of 0.25 shows 25%
        // followed by the bonus.
        if (reward.minDropCount == reward.maxDropCount)
        {
            if(reward.dropRate == 1)
            description.text =
                string.Format("{0}: 100%, {1}: {2}{3}", Locale.Text("드롭 확률"), Locale.Text("드롭량"), reward.minDropCount, Util.GetAssetAmountString(reward.asset.assetType));
            else
            description.text =
                string.Format("{0}: {1}%(+{2}%), {3}: {4}{5}", Locale.Text("드롭 확률"), (reward.dropRate * 100).ToInt(), Singleton<DataManager>.Instance.userData.GetAddWorldDungeonDropRate().ToDecimalPointFormat(1) ,Locale.Text("드롭량"), reward.minDropCount, Util.GetAssetAmountString(reward.asset.assetType));
        }
        else
        {
            if (reward.dropRate == 1)
                description.text =
                    string.Format("{0}: 100%, {1}: {2}~{3}{4}", Locale.Text("드롭 확률"), Locale.Text("드롭량"), reward.minDropCount, reward.maxDropCount, Util.GetAssetAmountString(reward.asset.assetType));
            else
                description.text =
                    string.Format("{0}: {1}%(+{2}%), {3}: {4}~{5}{6}", Locale.Text("드롭 확률"), (reward.dropRate * 100).ToInt(), Singleton<DataManager>.Instance.userData.GetAddWorldDungeonDropRate().ToDecimalPointFormat(1), Locale.Text("드롭량"), reward.minDropCount, reward.maxDropCount, Util.GetAssetAmountString(reward.asset.assetType));
        }
    }

    /// <summary>
    /// Uses the item resolved in Init, so Init must run before any click.
    /// </summary>
    public void OnClick_Item()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(item, icon.gameObject, ePosDirection.Center);
    }
}
