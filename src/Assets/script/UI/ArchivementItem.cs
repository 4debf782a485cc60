/*
 * One row of the achievement window, bound to an ArchivementInfo. Init sets the icon, reward
 * sprite and button text once, then UpdateInfo redraws whatever changes as the achievement
 * progresses. Claiming a reward grants the asset, levels the achievement up and redraws the row.
 */
using Sysanex;
using UnityEngine;

//-------------------------------------------------------------------------------------------
// ArchivementItem
// 업적창에 존재하는 아이템
public class ArchivementItem : MonoBehaviour
{
    public UISprite icon;

    public UILabel title;
    public UILabel count;
    public UISprite progress;

    public UISprite rewardIcon;
    public UILabel rewardLabel;
    public UILabel buttonLabel;

    public UIButton buttonGet;

    ArchivementInfo archivement;
    /// <summary>
    /// Reward type and amount handed to the tooltip; UpdateInfo keeps the amount current after each
    /// level-up.
    /// </summary>
    AssetInfoClass asset = new AssetInfoClass();

    //------------------------------------------------------------------------
    // Init
    // 업적 아이템을 초기화
    public void Init(ArchivementInfo archivement)
    {
        this.archivement = archivement;

        icon.atlas = archivement.GetAtlas();
        icon.spriteName = archivement.GetIcon();
        title.text = archivement.GetTitle();

        rewardIcon.atlas = Util.GetAssetAtlas(archivement.GetRewardAsset());
        rewardIcon.spriteName = Util.GetAssetSprite(archivement.GetRewardAsset());
        rewardLabel.text = archivement.GetRewardAmount().ToNumberFormat();
        buttonLabel.text = Locale.Text("받기");

        asset.assetType = archivement.GetRewardAsset();
        asset.amount = archivement.GetRewardAmount();

        UpdateInfo();
    }

    //------------------------------------------------------------------------
    // UpdateInfo
    // 업적 정보를 업데이트한다.
    // ex) 유닛 레벨업, 몬스터 처치 등의 조건이 만족되면 업적 창에 해당 업적의 count, progress, amount, buttonGet 정보가 변하도록 함
    public void UpdateInfo()
    {
        title.text = archivement.GetTitle();

        asset.amount = archivement.GetRewardAmount();
        rewardLabel.text = archivement.GetRewardAmount().ToNumberFormat();
        // Shows progress as current/max, for example 3/10.
        count.text = string.Format("{0}/{1}", archivement.GetCurrentCount(), archivement.GetMaxCount());
        progress.fillAmount = archivement.GetProgress();

        // The claim button is enabled only while CanReward reports true, which is what keeps
        // OnClick_GetReward from running before the goal is met.
        buttonGet.isEnabled = archivement.CanReward();
    }

    public void OnClick_GetReward()
    {
        SoundManager.PlayButtonClick();

        // The asset is granted before DoLevelUp, so the amount paid is the one for the level just
        // completed; UpdateInfo then shows the next level's values.
        Singleton<DataManager>.Instance.UpdateAsset(archivement.GetRewardAsset(), archivement.GetRewardAmount());
        SingletonMono_Destroyable<Toast>.Instance.Show(eToastType.CenterMessage, Locale.Text("업적 보상을 받았습니다."), 0, 2.3f);

        archivement.DoLevelUp();

        UpdateInfo();
    }

    public void OnClick_RewardInfo()
    {
        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<ToolTip>.Instance.Show(asset, rewardIcon, ePosDirection.Auto);
    }
}
