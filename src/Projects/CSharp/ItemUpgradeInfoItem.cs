/*
 * Fills an info card for one item: its icon, a "+N" reinforce tag, a quality-coloured title, one
 * line per stat the item has, and a frame height that grows with quality. Everything is done in
 * Init, which can be called again to redraw the card for another item.
 */
using UnityEngine;

public class ItemUpgradeInfoItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel reinforce;
    public UILabel title;
    public UILabel statInfo;
    public UISprite frame;

    ItemInfo item;

    public void Init(ItemInfo item)
    {
        this.icon.atlas = item.GetAtlas();
        this.icon.spriteName = item.GetSprite();

        // The reinforce text stays empty at level 0, so the title built below gets no trailing
        // tag.
        if ((int)item.reinforceLevel > 0)
            this.reinforce.text = string.Format("+{0}", item.reinforceLevel);
        else
            this.reinforce.text = string.Empty;

        this.title.text = string.Format("{0}{1} {2}[-]", item.GetItemQualityColorCode(), item.GetItemName(), this.reinforce.text);

        this.statInfo.text = string.Empty;

        for(int i = 0; i < 14; ++i)
        {
            var statType = (Sysanex.eStatType)i;

            for(int j = 0; j < 2; ++j)
            {
                var valueType = (eStatValueCalcType)j;

                if (item.IsExistStat(statType, valueType) == false)
                    continue;

                if(valueType == eStatValueCalcType.Value)
                {
                    this.statInfo.text += string.Format("{0}: [00FF00]{1}[-]", Util.GetStatName(statType, item.itemID), Singleton<StatData>.Instance.GetStatString(statType, item, valueType, true));
                }
                else
                {
                    // Percent stats show the rate and the absolute bonus it gives on the flat
                    // value: a flat 200 with 15 percent prints +15%(+30).
                    this.statInfo.text += string.Format("{0}: [00FF00]+{1}%(+{2})[-]", Util.GetStatName(statType, item.itemID), item.GetStatLongValue(statType, valueType), Util.ToLong(item.GetStatLongValue(statType, eStatValueCalcType.Value) * (item.GetStatLongValue(statType, valueType) / 100.0f)).ToNumberFormat());
                }

                // The test uses the stat type index, not a count of printed lines, so stats of the
                // last type (index 13) get no line break after them.
                if (i < 13)
                    this.statInfo.text += string.Format("\r\n");
            }
        }

        int height = 25;
        // Each quality step above the base adds 25 pixels, capped at two steps. An equipment item
        // whose quality value is 4 gets 133 + 2*25 = 183, and a quality of 2 or less stays at 133.
        if(item.itemType == eItemType.Equipment)
            this.frame.height = 133 + Mathf.Clamp((int)item.itemQuality - 2, 0, 2) * height;
        else
            this.frame.height = 133 + Mathf.Clamp((int)item.itemQuality - 1, 0, 2) * height;
    }
}
