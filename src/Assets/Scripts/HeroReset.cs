/*
 * Shows the refund a hero reset would give and, on confirm, pays it out and clears the hero's
 * skills, stat levels and reinforce level. Show must run first, since it stores the hero that
 * OnClick_Reset works on. Both methods read the same three refund getters, so the preview matches
 * the payout as long as the hero is unchanged in between.
 */
using UnityEngine;
using Sysanex;

// 영웅 초기화: 스킬, 능력치, 강화를 초기화하고 사용한 재화를 돌려준다.
public class HeroReset : MonoBehaviour
{
    public UILabel title;
    public UILabel info;
    public UILabel goldAmount;
    public UILabel dustAmount;
    public UILabel honorAmount;
    public UILabel buttonLabel;

    UserCharacterInfo hero;

    public void Show(UserCharacterInfo hero)
    {
        this.hero = hero;

        Util.SetTitleFont(title);
        title.text = Locale.Text("영웅 초기화");
        info.text = Locale.Text("스킬, 능력치, 강화 레벨을 초기화하고 사용한 재화를 돌려받습니다.");
        buttonLabel.text = Locale.Text("초기화");

        goldAmount.text = hero.GetRefundAmountGoldForSkill().ToNumberFormat();
        dustAmount.text = hero.GetTotalDustAmountForStatLevelUp().ToNumberFormat();
        honorAmount.text = hero.GetTotalAmountHonorForRefund().ToNumberFormat();
    }

    public void OnClick_Reset()
    {
        SoundManager.PlayButtonClick();

        // Each refund is read before the matching reset call on the hero, so it is taken from the
        // hero as it stood when the button was pressed.
        DataManager.Instance.UpdateAsset(eAssetType.Gold, hero.GetRefundAmountGoldForSkill());
        hero.ResetAllSkill();

        int dust = (int)hero.GetTotalDustAmountForStatLevelUp();
        // Dust is granted as an inventory item, and only when the amount after the int cast is
        // positive.
        if (dust > 0)
            InventoryManager.Instance.AddItem(Singleton<ItemData>.Instance.GetItem(eItemID.DustOfSoul), dust);
        hero.ResetAllStatLevel();

        DataManager.Instance.UpdateAsset(eAssetType.RebirthPoint, hero.GetTotalAmountHonorForRefund());
        hero.ResetReinforceLevel();

        HeroUI.Instance.heroInfoUI.UpdateInfo();
        HeroUI.Instance.heroInfoUI.skillList.Show(hero);

        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);

        Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("영웅을 초기화 했습니다."), 0, 2.3f);
    }
}
