/*
 * One entry in the asset bar, showing either a currency-like asset or a specific inventory item
 * with its amount. The item overload of Init sets the type to Item and keeps the ItemInfo.
 * UpdateAssetAmount animates the label from a previous amount to the current one over half a
 * second, shaped by curve, and restarts any animation already running. Ticket types show
 * current/max. OnClick_Info picks its tooltip from the same three cases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel amount;

    Sysanex.eAssetType asset;
    ItemInfo item;

    public AnimationCurve curve;

    /// <summary>
    /// Handle to the running count animation, kept so a new update can stop it; set back to null
    /// when the animation ends.
    /// </summary>
    IEnumerator ieUpdateAsset = null;

    public void Init(Sysanex.eAssetType asset)
    {
        this.asset = asset;

        icon.atlas = Util.GetAssetAtlas(asset);
        icon.spriteName = Util.GetAssetSprite(asset);

        if (asset == Sysanex.eAssetType.PvPTicket || asset == Sysanex.eAssetType.DungeonTicket)
            amount.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.GetAssetAmount(asset), Singleton<DataManager>.Instance.userData.userSaveData.GetMaxTicketCount(asset));
        else
            amount.text = Singleton<DataManager>.Instance.userData.GetAssetAmount(asset).ToAbbFormat();
    }

    public void Init(ItemInfo item)
    {
        asset = Sysanex.eAssetType.Item;
        this.item = item;
        icon.atlas = item.GetAtlas();
        icon.spriteName = item.GetTransparentSprite();
        amount.text = SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item).ToAbbFormat();
    }

    public Sysanex.eAssetType GetAssetType()
    {
        return asset;
    }

    public ItemInfo GetItem()
    {
        return item;
    }

    public void UpdateAssetAmount(long prevAmount)
    {
        if (ieUpdateAsset != null)
        {
            StopCoroutine(ieUpdateAsset);
            ieUpdateAsset = null;
        }
        ieUpdateAsset = coUpdateAsset(prevAmount);
        StartCoroutine(ieUpdateAsset);
    }

    IEnumerator coUpdateAsset(long prevAmount)
    {
        float sumTime = 0f;
        float playTime = 0.5f;
        long curAmount = 0L;

        // The target is read once at the start, and the label eases toward it from prevAmount.
        if (asset == Sysanex.eAssetType.Item)
            curAmount = SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item);
        else
            curAmount = Singleton<DataManager>.Instance.userData.GetAssetAmount(asset);

        while (true)
        {
            if (sumTime < playTime)
            {
                // Curve values above 1 are capped so the number never goes past the target.
                // Example: with prev 100, current 300 and percent 0.5, the label shows 100 + 100 =
                // 200.
                float percent = curve.Evaluate(sumTime / playTime);
                if (percent > 1f)
                    percent = 1f;

                if (asset == Sysanex.eAssetType.PvPTicket || asset == Sysanex.eAssetType.DungeonTicket)
                    amount.text = string.Format("{0}/{1}", (prevAmount + Util.ToLong((curAmount - prevAmount) * percent)).ToAbbFormat(), Singleton<DataManager>.Instance.userData.userSaveData.GetMaxTicketCount(asset));
                else
                    amount.text = (prevAmount + Util.ToLong((curAmount - prevAmount) * percent)).ToAbbFormat();

                // Time advances after drawing, so the first frame shows curve(0) and the loop ends
                // on the first frame where the summed time reaches 0.5 s.
                sumTime += Time.deltaTime;
            }
            else
            {
                // The last frame reads the live amount again instead of curAmount, so changes made
                // during the animation still show.
                if (asset == Sysanex.eAssetType.Item)
                    amount.text = SingletonMono_Destroyable<InventoryManager>.Instance.GetItemCount(item).ToAbbFormat();
                else if (asset == Sysanex.eAssetType.PvPTicket || asset == Sysanex.eAssetType.DungeonTicket)
                    amount.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.GetAssetAmount(asset), Singleton<DataManager>.Instance.userData.userSaveData.GetMaxTicketCount(asset));
                else
                    amount.text = Singleton<DataManager>.Instance.userData.GetAssetAmount(asset).ToAbbFormat();

                break;
            }

            yield return null;
        }

        ieUpdateAsset = null;
    }

    public Vector2 GetIconPos()
    {
        // The icon's world position, with z dropped by the Vector2 conversion.
        return icon.transform.position;
    }

    public void OnClick_Info()
    {
        SoundManager.PlayButtonClick();
        if (asset == Sysanex.eAssetType.Item)
            SingletonMono_Destroyable<ToolTip>.Instance.Show(icon.gameObject, item.GetItemShortTooltip());
        else if (asset == Sysanex.eAssetType.PvPTicket || asset == Sysanex.eAssetType.DungeonTicket)
            SingletonMono_Destroyable<ToolTip>.Instance.Show(icon.gameObject, string.Format("[FFEBABFF]{0}[-]\r\n[sub]{1}[/sub]", Util.GetAssetString(asset), amount.text));
        else
        {
            // Plain assets get no tooltip while the character inventory UI is open.
            if (SingletonMono_Destroyable<CharacterInventoryUI>.Instance.IsShow())
                return;

            SingletonMono_Destroyable<ToolTip>.Instance.Show(icon.gameObject, string.Format("[FFEBABFF]{0}[-]\r\n[sub]{1}[/sub]", Util.GetAssetString(asset), Singleton<DataManager>.Instance.GetAssetAmount(asset).ToNumberFormat()));
        }
    }
}
