/*
 * Runs the promotion progress box. Show pauses the game, hides the result and the button, and
 * starts a coroutine that fills the bar over one second. The coroutine then spends the essence,
 * material and gold, raises the grade, shows the new grade, completes the promote mission when
 * current, and saves. Confirm closes the box with Confirm, which HeroPromotion reads as a
 * promotion.
 */
using System.Collections;
using UnityEngine;
using Sysanex;

// 영웅 승급 진행: 재료를 소모하고 등급을 올린다.
public class HeroPromotionProgress : MonoBehaviour
{
    public UIProgressBar progress;
    public UILabel result;
    public GameObject button;
    public UILabel buttonLabel;

    UserCharacterInfo hero;

    public void Show(UserCharacterInfo hero)
    {
        this.hero = hero;

        GameManager.Instance.SetPause(true);

        buttonLabel.text = Locale.Text("확인");

        progress.value = 0f;
        progress.gameObject.SetActive(true);
        result.gameObject.SetActive(false);
        button.SetActive(false);

        StartCoroutine(coUpdateProgress());
    }

    IEnumerator coUpdateProgress()
    {
        float aniTime = 1f;
        float sumTime = 0f;

        while (true)
        {
            // Clamping makes the bar end at exactly 1, so the equality check below can end the
            // loop. Example: after 0.98 s, a 0.05 s frame gives 1.0, not 1.03.
            sumTime = Mathf.Clamp(sumTime + Time.deltaTime, 0, aniTime);
            progress.value = sumTime / aniTime;

            // The frame yields before the check, so the full bar is drawn before anything is
            // spent.
            yield return null;

            if (sumTime == aniTime)
                break;
        }

        // Costs are not rechecked here; HeroPromotion checked them before opening this box.
        InventoryManager.Instance.ConsumeItem(hero.GetUpgradeEssence(), hero.GetUpgradeEssenceCount());
        InventoryManager.Instance.ConsumeItem(hero.GetUpgradeMaterial(), hero.GetUpgradeMaterialCount());
        DataManager.Instance.UpdateAsset(eAssetType.Gold, -hero.GetPromotionAmount());

        hero.IncreaseGrade();

        progress.gameObject.SetActive(false);
        result.gameObject.SetActive(true);
        result.text = string.Format(Locale.Text("{0} 등급으로 승급했습니다."), hero.GetGrade());
        button.SetActive(true);

        if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.HeroPromote)
        {
            SelectArrow.Instance.DoHide();
            MissionManager.Instance.SetCompleteCurrentMission(true);
        }

        // Saves right after the grade and the costs change.
        DataManager.Instance.ForceSaveData();
    }

    public void OnClick_Confirm()
    {
        SoundManager.PlayButtonClick();
        MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
    }
}
