/*
 * Upgrades the account-wide level-up power, the bonus to heroes' stat gains per level. Show reads
 * the current power level, labels the current and next percentage, and picks three material items
 * by tier: below 10, 10–19, and 20 and up. It also computes the material count and the HonorPoint
 * cost. OnClick_Upgrade checks every material and then HonorPoint before consuming anything, then
 * calls Show again to price the new level. Item-shop boxes report back through OnResult, which
 * refreshes the owned counts.
 */
using UnityEngine;
using Sysanex;

public class HeroLevelPowerUp : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UILabel info;
    public UILabel[] level;
    public Item[] item = new Item[3];
    public UILabel[] needAmount;
    public UILabel amount;
    public UILabel button;

    public UISprite levelUpEffect;

    /// <summary>
    /// The count required of each of the three materials; all three need the same amount.
    /// </summary>
    int needMaterialAmount;
    int needHonorPointAmount;

    public void Show()
    {
        int currentLevel = DataManager.Instance.userData.GetLevelUpPower();

        title.text = Locale.Text("레벨업 파워 업그레이드");
        info.text = Locale.Text("* 영웅들의 레벨업 스텟 상승 효과를 업그레이드 합니다.");
        // Level 1 shows no percentage bonus, only the level.
        if (currentLevel == 1)
            level[0].text = string.Format("Lv. {0}", currentLevel);
        else
            level[0].text = string.Format("Lv. {0}\r\n+{1}%", currentLevel, UserCharacterInfo.GetLevelUpPowerIncreasePercentage(currentLevel));
        level[1].text = string.Format("Lv. {0}\r\n+{1}%", currentLevel+1, UserCharacterInfo.GetLevelUpPowerIncreasePercentage(currentLevel+1));
        button.text = Locale.Text("업그레이드");

        if (currentLevel < 10)
        {
            item[0].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.StrangeEgg), false, false, true, false, false);
            item[1].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.DragonTeeth), false, false, true, false, false);
            item[2].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.EvilEssence), false, false, true, false, false);

            // 20^1.5 ≈ 89.44, so level 1 needs 89 of each material, level 5 needs round(447.2) =
            // 447, and level 9 needs 805.
            needMaterialAmount = Mathf.RoundToInt(currentLevel * Mathf.Pow(20.0f, 1.5f));
        }
        else if (currentLevel < 20)
        {
            item[0].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.MagicFlower), false, false, true, false, false);
            item[1].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.DragonWing), false, false, true, false, false);
            item[2].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.BlackBlood), false, false, true, false, false);

            // Counted from the start of the tier: 15^1.5 ≈ 58.09, so level 10 needs 58 and level
            // 19 needs round(580.9) = 581.
            needMaterialAmount = Mathf.RoundToInt((currentLevel - 9) * Mathf.Pow(15.0f, 1.5f));
        }
        else
        {
            item[0].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.AncientStone), false, false, true, false, false);
            item[1].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.DragonHeart), false, false, true, false, false);
            item[2].SetItem(Singleton<ItemData>.Instance.GetItem(eItemID.SpritDead), false, false, true, false, false);

            // 10^1.5 ≈ 31.62, so level 20 needs 32 and level 25 needs round(189.7) = 190.
            needMaterialAmount = Mathf.RoundToInt((currentLevel - 19) * Mathf.Pow(10.0f, 1.5f));
        }

        // 8^2 is 64, so level 1 costs 114 HonorPoint and level 10 costs 690.
        needHonorPointAmount = 50 + Mathf.RoundToInt(currentLevel * Mathf.Pow(8.0f, 2.0f));

        for (int i = 0; i < item.Length; ++i)
            needAmount[i].text = string.Format("x{0}", needMaterialAmount.ToNumberFormat());

        UpdateInfo();
        amount.text = needHonorPointAmount.ToNumberFormat();
    }

    void UpdateInfo()
    {
        // Shows how many of each required item the inventory holds.
        for (int i = 0; i < item.Length; i++)
        {
            int amount = InventoryManager.Instance.GetItemCount(item[i].GetItem());
            item[i].SetItemCount(amount);
        }
    }

    public void OnClick_PlusMaterial1()
    {
        SoundManager.PlayButtonClick();
        // Opens the shop for this material. OnResult refreshes the counts once the box reports
        // back.
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemShop, item[0].GetItem());
    }

    public void OnClick_PlusMaterial2()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemShop, item[1].GetItem());
    }

    public void OnClick_PlusMaterial3()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.Show(this, eMessageBoxType.ItemShop, item[2].GetItem());
    }

    public void OnClick_Upgrade()
    {
        SoundManager.PlayButtonClick();

        // Stops at the first short material and reports only that one. Nothing is consumed until
        // every material and the HonorPoint check pass.
        for (int i = 0; i < item.Length; i++)
        {
            if (InventoryManager.Instance.IsEnoughItem(item[i].GetItem(), needMaterialAmount) == false)
            {
                MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, item[i].GetItem(), needMaterialAmount);
                return;
            }
        }

        if (DataManager.Instance.IsEnoughAsset(eAssetType.HonorPoint, needHonorPointAmount) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.HonorPoint, (long)needHonorPointAmount);
        }
        else
        {
            for (int i = 0; i < item.Length; i++)
                InventoryManager.Instance.ConsumeItem(item[i].GetItem(), needMaterialAmount);

            DataManager.Instance.UpdateAsset(eAssetType.HonorPoint, -needHonorPointAmount);
            // The power level rises only after all three materials and the HonorPoint have been
            // taken.
            DataManager.Instance.userData.IncreaseLevelUpPower();

            NGUIEffectManager.Instance.ShowEffect(eEffectType.LevelUpEffect, levelUpEffect, 0.5f);

            HeroUI.Instance.UpdateAll();
            // Show runs again to pick the new tier and recompute costs for the raised level.
            Show();
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        // Only item-shop results trigger a refresh; results from the not-enough boxes are ignored.
        if (messageBoxType == eMessageBoxType.ItemShop)
            UpdateInfo();
    }
}
