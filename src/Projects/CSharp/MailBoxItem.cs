/*
 * One mail row. Init sizes the title to the number of rewards and fills the row's reward slots.
 * OnClick_Get first grants the item rewards, removing each one from the mail as it is granted. It
 * then grants every non-item reward, deletes the mail, hides the row and tells MailBox to refresh.
 * If a claim stops on a full inventory or storage, the mail keeps only its unclaimed rewards.
 */
using UnityEngine;

public class MailBoxItem : MonoBehaviour
{
    public UILabel title;
    public UILabel remainTime;
    public MailBoxAssetItem[] itemList;
    public UILabel button;

    MailBox mailBoxUI;
    MailInfo mail;
    /// <summary>
    /// Blocks re-entry into OnClick_Get. It is cleared only when a claim finishes, so after an
    /// early return any further call on this row returns at once.
    /// </summary>
    bool touch;

    public void Init(MailBox mailBoxUI, MailInfo mail)
    {
        touch = false;

        this.mailBoxUI = mailBoxUI;
        this.mail = mail;

        var mailInfo = mail;
        // Each extra reward takes 72 pixels from the title: 365 for zero or one reward, 293 for
        // two, 221 for three.
        if(mail.assetList.Count <= 1)
        {
            this.title.width = 365;
        }
        else if(mail.assetList.Count == 2)
        {
            this.title.width = 293;
        }
        else if(mail.assetList.Count == 3)
        {
            this.title.width = 221;
        }

        var temp = Locale.Text(mail.title);
        // An empty localization result falls back to the raw mail title.
        if (temp == string.Empty)
            temp = mail.title;

        this.title.text = temp;
        this.remainTime.text = string.Format("{0}: {1}", Locale.Text("남은 시간"), mailInfo.GetRemainTime());
        this.button.text = Locale.Text("받기");

        UpdateInfo();
    }

    void UpdateInfo()
    {
        // All slots are hidden first, so rewards removed by a partial claim disappear when the row
        // is redrawn.
        for(int i = 0; i < this.itemList.Length; ++i)
        {
            this.itemList[i].SetActive(false);
        }

        for(int i = 0; i < mail.assetList.Count; ++i)
        {
            var asset = mail.assetList[i];
            this.itemList[i].SetActive(true);
            this.itemList[i].Init(asset);
        }
    }

    public void OnClick_Get()
    {
        if (touch == true)
            return;

        touch = true;

        if (this.mail.assetList == null)
            return;

        SoundManager.PlayButtonClick();

        // The list is walked backwards because granted entries are removed from assetList inside
        // the loop; going backwards keeps the remaining indices valid.
        for (int i = this.mail.assetList.Count - 1; i >= 0; --i)
        {
            var asset = mail.assetList[i];

            if (asset.assetType != Sysanex.eAssetType.Item)
                continue;

            var item = Singleton<ItemData>.Instance.GetItem(asset.itemID);
            // Consumeable items of consume type Portion go to storage and everything else to the
            // inventory. The matching destination is checked for being full before anything of
            // this reward is added.
            if (item.itemType == eItemType.Consumeable && item.consumeType == eConsumeType.Portion)
            {
                if (StorageManager.Instance.IsFullInventory() == true)
                {
                    Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullStorage);
                    UpdateInfo();
                    return;
                }
            }
            else
            {
                if (InventoryManager.Instance.IsFullInventory() == true)
                {
                    Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory);
                    UpdateInfo();
                    return;
                }
            }

            if (item.canStack == true)
            {
                if (item.itemType == eItemType.Consumeable && item.consumeType == eConsumeType.Portion)
                {
                    // Stackable rewards are added one unit per call, amount times.
                    for (int j = 0; j < asset.amount; ++j)
                    {
                        StorageManager.Instance.AddItem(Singleton<ItemData>.Instance.GetItem(asset.itemID), 1);
                    }
                    this.mail.assetList.Remove(asset);
                }
                else
                {
                    for (int j = 0; j < asset.amount; ++j)
                    {
                        InventoryManager.Instance.AddItem(Singleton<ItemData>.Instance.GetItem(asset.itemID, asset.itemQuility), 1);
                    }
                    this.mail.assetList.Remove(asset);
                }
            }
            else
            {
                // A single non-stackable item reuses the item fetched above. The mail's quality,
                // reinforce level and seeds are applied to it before SetData.
                if(asset.amount == 1)
                {
                    item.itemQuality = asset.itemQuility;
                    item.reinforceLevel = asset.reinforce;
                    item.randomSeed = asset.randomSeed;
                    item.randomSeed2 = asset.randomSeed2;
                    item.SetData();
                    InventoryManager.Instance.AddItem(item, 1);
                    this.mail.assetList.Remove(asset);
                }
                else
                {
                    // Several non-stackable copies each need their own slot, so all of them must
                    // fit: 3 copies need 3 empty slots, or none are given.
                    if (InventoryManager.Instance.GetEmptySlotCount() < asset.amount)
                    {
                        Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory);
                        UpdateInfo();
                        return;
                    }
                    else
                    {
                        for (int j = 0; j < asset.amount; ++j)
                        {
                            // Quality C uses the plain lookup, and other qualities ask for that
                            // quality explicitly. Every copy is a fresh lookup and gets the same
                            // reinforce level and seeds.
                            if (asset.itemQuility != Sysanex.eItemQuality.C)
                                item = Singleton<ItemData>.Instance.GetItem(asset.itemID, asset.itemQuility);
                            else
                                item = Singleton<ItemData>.Instance.GetItem(asset.itemID);

                            item.reinforceLevel = asset.reinforce;
                            item.randomSeed = asset.randomSeed;
                            item.randomSeed2 = asset.randomSeed2;
                            item.SetData();
                            InventoryManager.Instance.AddItem(item, 1);
                        }
                        this.mail.assetList.Remove(asset);
                    }
                }
            }
        }

        // Non-item rewards are granted only after every item reward has fit, so a claim that stops
        // early never grants currency.
        for (int i = 0; i < mail.assetList.Count; ++i)
        {
            var asset = mail.assetList[i];

            if (asset.assetType == Sysanex.eAssetType.Item)
                continue;

            if(asset.assetType == Sysanex.eAssetType.GoldBuff)
            {
                // AddBuff receives 3600 times the amount: an amount of 2 passes 7200.
                BuffManager.Instance.AddBuff(eBuffMenuType.StageGold2x, (int)(3600 * asset.amount), false);
            }
            else
            {
                Singleton<DataManager>.Instance.UpdateAsset(asset.assetType, asset.amount);
            }
        }

        Singleton<DataManager>.Instance.userData.DeleteMail(this.mail);

        this.gameObject.SetActive(false);
        this.mailBoxUI.UpdateInfo();

        touch = false;
    }
}
