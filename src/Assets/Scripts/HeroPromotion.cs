/*
 * Runs the hero promotion window. Show resets the promoted flag, fills the header and points the
 * tutorial arrow at the frame during the promote mission. UpdateInfo shows the grade change,
 * essence and material as owned over needed, and the gold cost. The button checks max grade,
 * essence, material and gold in that order without spending anything. When every check passes, it
 * opens the progress box, which does the spending. A Confirm from that box marks the hero as
 * promoted.
 */
using UnityEngine;
using Sysanex;

// 영웅 승급: 재료와 비용을 보여주고 승급 진행 창을 띄운다.
public class HeroPromotion : MonoBehaviour, iMessageBox
{
    public UILabel title;
    public UISprite icon;
    public UILabel heroName;
    public UILabel grade;
    public UISprite essenceIcon;
    public UILabel essenceAmount;
    public UISprite materialIcon;
    public UILabel materialAmount;
    public UISprite assetIcon;
    public UILabel assetAmount;
    public UILabel buttonLabel;
    public GameObject promotionFrame;

    UserCharacterInfo hero;
    bool promoted;

    public void Show(UserCharacterInfo hero)
    {
        this.hero = hero;
        promoted = false;

        Util.SetTitleFont(title);
        title.text = Locale.Text("승급");
        buttonLabel.text = Locale.Text("승급");

        icon.spriteName = hero.GetPortrait();
        heroName.text = string.Format("{0} - {1}", hero.GetHeroName(), hero.GetJobName());

        UpdateInfo();

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroPromote)
        {
            SelectArrow.Instance.DoShow(promotionFrame, 3000);
        }
    }

    void UpdateInfo()
    {
        // At max grade only the current grade shows; otherwise it reads, for example, "Grade: 3 >
        // 4".
        if (hero.IsHeroMaxGrade())
            grade.text = string.Format("{0}: {1}", Locale.Text("등급"), hero.GetGrade());
        else
            grade.text = string.Format("{0}: {1} > {2}", Locale.Text("등급"), hero.GetGrade(), hero.GetGrade() + 1);

        ItemInfo essence = hero.GetUpgradeEssence();
        essenceIcon.atlas = essence.GetAtlas();
        essenceIcon.spriteName = essence.GetSprite();
        // Shows owned over needed, for example "2/5" with 2 held and 5 needed.
        essenceAmount.text = string.Format("{0}/{1}", InventoryManager.Instance.GetItemCount(essence), hero.GetUpgradeEssenceCount());

        ItemInfo material = hero.GetUpgradeMaterial();
        materialIcon.atlas = material.GetAtlas();
        materialIcon.spriteName = material.GetSprite();
        materialAmount.text = string.Format("{0}/{1}", InventoryManager.Instance.GetItemCount(material), hero.GetUpgradeMaterialCount());

        // The promotion cost is always gold.
        assetIcon.atlas = Util.GetAssetAtlas(eAssetType.Gold);
        assetIcon.spriteName = Util.GetAssetSprite(eAssetType.Gold);
        assetAmount.text = hero.GetPromotionAmount().ToNumberFormat();
    }

    public void OnClick_Promotion()
    {
        SoundManager.PlayButtonClick();

        // At max grade the toast shows and no cost is checked.
        if (hero.IsHeroMaxGrade())
        {
            Toast.Instance.Show(eToastType.NormalMessage, Locale.Text("더 이상 승급할 수 없습니다."), 0, 2.3f);
            return;
        }

        if (InventoryManager.Instance.IsEnoughItem(hero.GetUpgradeEssence(), hero.GetUpgradeEssenceCount()) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, hero.GetUpgradeEssence(), hero.GetUpgradeEssenceCount());
            return;
        }

        if (InventoryManager.Instance.IsEnoughItem(hero.GetUpgradeMaterial(), hero.GetUpgradeMaterialCount()) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughItemConfirm, hero.GetUpgradeMaterial(), hero.GetUpgradeMaterialCount());
            return;
        }

        if (DataManager.Instance.IsEnoughAsset(eAssetType.Gold, hero.GetPromotionAmount()) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, eAssetType.Gold, hero.GetPromotionAmount());
            return;
        }

        // The progress box does the spending and reports back through OnResult.
        MessageBoxManager.Instance.Show(this, eMessageBoxType.HeroPromotionProgress, hero);
    }

    public void OnClick_Close()
    {
        SoundManager.PlayButtonClick();

        // 승급했으면 영웅 정보가 갱신되도록 Confirm으로 닫는다.
        MessageBoxManager.Instance.CloseMessageBox(promoted ? eMessageBoxResult.Confirm : eMessageBoxResult.Close);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        if (messageBoxType == eMessageBoxType.HeroPromotionProgress && result == eMessageBoxResult.Confirm)
        {
            // The flag stays set for this window until the next Show.
            promoted = true;
        }

        // Refreshes after every result, so counts reflect the items just spent.
        UpdateInfo();
    }
}
