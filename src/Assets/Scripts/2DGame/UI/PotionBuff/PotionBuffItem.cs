/*
 * Shows one potion buff's item icon; a tap plays the click sound and opens the item tooltip
 * centred on that icon. Init must set the item first.
 */
using UnityEngine;
using Sysanex;

public class PotionBuffItem : MonoBehaviour
{
    public UISprite icon;
    ItemInfo item;

    public void Init(ItemInfo item)
    {
        this.item = item;

        icon.atlas = item.GetAtlas();
        icon.spriteName = item.GetSprite();
    }

    public void OnClick_ItemInfo()
    {
        SoundManager.PlayButtonClick();
        ToolTip.Instance.Show(item, icon.gameObject, ePosDirection.Center);
    }
}
