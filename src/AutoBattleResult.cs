/*
 * Computes and shows the offline auto-battle reward from the minutes since the last login. Show
 * pauses the game and turns the minutes into a stage gain, using a divisor chosen by the highest
 * truly cleared stage. It then derives the gold from that gain, picks one reward item by how long
 * the player was away, and adds lumber and flowers to storage at once. OnClick_Get mails the gold
 * and the displayed item, unpauses the game and closes the box. The static helpers repeat the
 * stage formula so callers can tell whether a reward is due before showing it.
 */
using UnityEngine;
using Sysanex;
using System;
using CodeStage;

public class AutoBattleResult : MonoBehaviour
{
    public UILabel info;
    public UILabel stage;
    public UILabel gold;
    public Item item;
    public UILabel button;
    public UIButton buttonFrame;

    /// <summary>
    /// These values are computed in Show; goldAmount is mailed by OnClick_Get, which takes the item
    /// from the displayed slot rather than from rewardItem.
    /// </summary>
    private ItemInfo rewardItem;
    private int increaseStage = 0;
    private long goldAmount = 0;

    public void Show(int diffMin)
    {
        GameManager.Instance.SetPause(true);

        int realMax = Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel();
        // Higher cleared stages use smaller divisors, so the same absence yields more stages: 130
        // minutes give 130/13 = 10 stages below 300 but 130/2 = 65 from 2000 up. The lower clamp
        // of 1 means even a short absence grants one stage.
        if (realMax < 100)
        {
            increaseStage = Mathf.Clamp(diffMin / 20, 1, 1440);
        }
        else if (realMax < 200)
        {
            increaseStage = Mathf.Clamp(diffMin / 15, 1, 1440);
        }
        else if (realMax < 300)
        {
            increaseStage = Mathf.Clamp(diffMin / 13, 1, 1440);
        }
        else if (realMax < 500)
        {
            increaseStage = Mathf.Clamp(diffMin / 12, 1, 1440);
        }
        else if (realMax < 1000)
        {
            increaseStage = Mathf.Clamp(diffMin / 8, 1, 1440);
        }
        else if (realMax < 2000)
        {
            increaseStage = Mathf.Clamp(diffMin / 4, 1, 1440);
        }
        else
        {
            increaseStage = Mathf.Clamp(diffMin / 2, 1, 1440);
        }

        int printStage = 0;
        // The displayed gain is capped at the gap to the real max: with cleared 240, real max 250
        // and a gain of 20, it shows 10. The gold below still uses the uncapped gain.
        if (Singleton<DataManager>.Instance.userData.GetClearedMaxStageLevel() + increaseStage > Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel())
        {
            printStage = Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() - Singleton<DataManager>.Instance.userData.GetClearedMaxStageLevel();
        }
        else
        {
            printStage = increaseStage;
        }

        goldAmount = GameManager.Instance.GetAutoBattleClearStageReward(increaseStage);

        int extraItemCount = 0;
        // Absence is split into 60-minute bands that alternate armor and weapon with rising
        // reinforce levels, switch to quality B from 480 minutes, and give 14 extra items from 720
        // minutes.
        if (diffMin < 60)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomArmor(eItemQuality.C);
            rewardItem.reinforceLevel = 2;
        }
        else if (diffMin < 120)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomWeapon(eItemQuality.C);
            rewardItem.reinforceLevel = 2;
            extraItemCount = 2;
        }
        else if (diffMin < 180)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomArmor(eItemQuality.C);
            rewardItem.reinforceLevel = 3;
            extraItemCount = 3;
        }
        else if (diffMin < 240)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomWeapon(eItemQuality.C);
            rewardItem.reinforceLevel = 3;
            extraItemCount = 4;
        }
        else if (diffMin < 300)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomArmor(eItemQuality.C);
            rewardItem.reinforceLevel = 4;
            extraItemCount = 5;
        }
        else if (diffMin < 360)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomWeapon(eItemQuality.C);
            rewardItem.reinforceLevel = 4;
            extraItemCount = 6;
        }
        else if (diffMin < 420)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomArmor(eItemQuality.C);
            rewardItem.reinforceLevel = 5;
            extraItemCount = 7;
        }
        else if (diffMin < 480)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomWeapon(eItemQuality.C);
            rewardItem.reinforceLevel = 5;
            extraItemCount = 8;
        }
        else if (diffMin < 540)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomArmor(eItemQuality.B);
            rewardItem.reinforceLevel = 2;
            extraItemCount = 9;
        }
        else if (diffMin < 600)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomWeapon(eItemQuality.B);
            rewardItem.reinforceLevel = 2;
            extraItemCount = 10;
        }
        else if (diffMin < 660)
        {
            // This band sets no reinforce level, leaving whatever GetRandomRune returns.
            rewardItem = Singleton<ItemData>.Instance.GetRandomRune(eItemQuality.B);
            extraItemCount = 11;
        }
        else if (diffMin < 720)
        {
            rewardItem = Singleton<ItemData>.Instance.GetRandomAccessory(eItemQuality.B);
            rewardItem.reinforceLevel = 2;
            extraItemCount = 12;
        }
        else
        {
            extraItemCount = 14;

            // Range with int arguments excludes the upper bound, so random is 0 to 3 and one of
            // the four branches always assigns the item.
            int random = UnityEngine.Random.Range(0, 4);
            if(random == 0)
            {
                rewardItem = Singleton<ItemData>.Instance.GetRandomWeapon(eItemQuality.B);
                rewardItem.reinforceLevel = 3;
            }
            else if(random == 1)
            {
                rewardItem = Singleton<ItemData>.Instance.GetRandomArmor(eItemQuality.B);
                rewardItem.reinforceLevel = 3;
            }
            else if(random == 2)
            {
                rewardItem = Singleton<ItemData>.Instance.GetRandomAccessory(eItemQuality.B);
                rewardItem.reinforceLevel = 3;
            }
            else if(random == 3)
            {
                rewardItem = Singleton<ItemData>.Instance.GetRandomRune(eItemQuality.B);
                rewardItem.reinforceLevel = 2;
            }
        }
        // Extras go straight into storage here, not into the mail, so they are added before the
        // player presses the button.
        if (extraItemCount > 0)
        {
            for (int i = 0; i < extraItemCount; i++)
            {
                ItemInfo itemInfo = Singleton<ItemData>.Instance.GetRandomLumber();
                StorageManager.Instance.AddItem(itemInfo, 1);
            }

            // Flowers are 1.5 times the lumber count, rounded by Mathf.RoundToInt, which rounds
            // halves to even: 2 becomes 3, and 3 becomes 4.
            extraItemCount = Mathf.RoundToInt(extraItemCount * 1.5f);
            for (int i = 0; i < extraItemCount; i++)
            {
                ItemInfo itemInfo = Singleton<ItemData>.Instance.GetRandomFlower();
                StorageManager.Instance.AddItem(itemInfo, 1);
            }
        }

        this.info.text = Locale.Text("게임에 접속하지 않으신 동안 자동으로\r\n전투를 한 결과입니다.");
        this.stage.text = string.Format("{0}: +{1}", Locale.Text("스테이지"), printStage.ToNumberFormat());
        this.gold.text = string.Format("{0}: +{1}", Util.GetAssetString(eAssetType.Gold), goldAmount.ToNumberFormat());
        this.button.text = Locale.Text("메일로 받기");
        this.item.SetItem(rewardItem, false, false);

        buttonFrame.isEnabled = true;
    }
    
    /// <summary>
    /// True once the absence is long enough for at least one stage, that is, once diffMin reaches
    /// the tier's divisor.
    /// </summary>
    public static bool CanGetRewardForAutoBattle()
    {
        if(GetIncreaseStageForAutoBattle() > 0)
            return true;

        return false;
    }

    public static int GetIncreaseStageForAutoBattle(bool real = false)
    {
        int result;
        int diffMin = Singleton<DataManager>.Instance.userData.GetDiffMinRelogin();

        int realMax = Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel();
        if (realMax < 100)
        {
            // Same tiers as Show, but clamped from 0, so a short absence gives 0 here where Show
            // would give 1.
            result = Mathf.Clamp(diffMin / 20, 0, 1440);
        }
        else if (realMax < 200)
        {
            result = Mathf.Clamp(diffMin / 15, 0, 1440);
        }
        else if (realMax < 300)
        {
            result = Mathf.Clamp(diffMin / 13, 0, 1440);
        }
        else if (realMax < 500)
        {
            result = Mathf.Clamp(diffMin / 12, 0, 1440);
        }
        else if (realMax < 1000)
        {
            result = Mathf.Clamp(diffMin / 8, 0, 1440);
        }
        else if (realMax < 2000)
        {
            result = Mathf.Clamp(diffMin / 4, 0, 1440);
        }
        else
        {
            result = Mathf.Clamp(diffMin / 2, 0, 1440);
        }

        // With real set, the gain is capped at the gap between the cleared max and the real max,
        // as in Show's printStage.
        if (real)
        {
            if (Singleton<DataManager>.Instance.userData.GetClearedMaxStageLevel() + result > Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel())
            {
                result = Singleton<DataManager>.Instance.userData.GetClearedRealMaxStageLevel() - Singleton<DataManager>.Instance.userData.GetClearedMaxStageLevel();
            }
        }

        return result;
    }

    public void OnClick_Get()
    {
        buttonFrame.isEnabled = false;

        SoundManager.PlayButtonClick();
        MailInfo mailInfo = new MailInfo();
        // The mail title and item fields come from the Item slot filled in Show, so Show must have
        // run first.
        mailInfo.title = item.GetItem().GetItemName();
        mailInfo.assetList = new System.Collections.Generic.List<AssetInfoClass>();
        mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Gold, amount = goldAmount });
        mailInfo.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Item, itemID = item.GetItem().itemID, itemQuility = item.GetItem().itemQuality, reinforce = (int)item.GetItem().reinforceLevel });
        Singleton<DataManager>.Instance.userData.AddMail(mailInfo);
        GameManager.Instance.SetPause(false);
        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
