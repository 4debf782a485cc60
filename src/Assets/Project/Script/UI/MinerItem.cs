/*
 * A row for one miner in the world map mine: it is hired with jewels while unpurchased and
 * levelled up with gold afterwards. Init stores the miner, sets its icon and fills the labels and
 * progress bar. While the game is initialized and the miner is purchased, Update refreshes the bar
 * every 60th frame. The button checks that the player can afford the cost and deducts it. It then
 * either purchases the miner and registers it with the world map mine, or levels it up, and
 * refreshes the labels.
 */
using UnityEngine;
using Sysanex;

public class MinerItem : MonoBehaviour, iMessageBox
{
    public UISprite icon;
    public UILabel title;
    public UILabel desc;
    public UISprite assetIcon;
    public UILabel assetAmount;
    public UILabel buttonLabel;
    public UISprite progress;

    WorldMapMinerInfo miner;

    public void Init(WorldMapMinerInfo miner)
    {
        this.miner = miner;

        icon.spriteName = miner.GetSprite();
        progress.fillAmount = 0f;
        UpdateInfo();
        UpdateProgress();
    }

    void Update()
    {
        if(GameManager.inited == false)
        {
            return;
        }

        if (miner == null)
        {
            return;
        }

        if (miner.purchased == false)
        {
            return;
        }

        // Refreshes the progress only on frames whose count is a multiple of 60.
        if (Time.frameCount % 60 != 0)
        {
            return;
        }

        UpdateProgress();
    }

    public void UpdateProgress()
    {
        progress.fillAmount = miner.GetProgress();
    }

    /// <summary>
    /// The cost label shows the jewel purchase price before purchase and the abbreviated gold
    /// level-up cost afterwards.
    /// </summary>
    void UpdateInfo()
    {
        title.text = string.Format("{0} Lv {1}", miner.GetMinerName(), miner.level);

        if (miner.purchased == false)
        {
            assetIcon.spriteName = Util.GetAssetSprite(eAssetType.Jewel);
            assetAmount.text = miner.GetPurchaseAmount().ToNumberFormat();
            buttonLabel.text = Locale.Text("고용");
        }
        else
        {
            assetIcon.spriteName = Util.GetAssetSprite(eAssetType.Gold);
            assetAmount.text = miner.GetLevelUpNeedAmount().ToAbbFormat(true);
            buttonLabel.text = Locale.Text("레벨업");
        }

        string timeString = string.Format(Locale.Text("{0}분당"), (miner.GetProductSpeed() / 60).ToString());
        string goldString = string.Format(Locale.Text("{0} 골드 생산"), miner.GetProductAmount().ToNumberFormat());

        desc.text = string.Format("{0} / {1}", timeString, goldString);
    }

    public void OnClick_Button()
    {
        if (MessageBoxManager.Instance.IsActiveMessageBox())
        {
            return;
        }

        if (GameManager.inited == false)
        {
            return;
        }

        SoundManager.PlayButtonClick();

        // Defaults to the gold level-up cost and switches to the jewel purchase price when the
        // miner is not yet purchased.
        eAssetType assetType = eAssetType.Gold;
        long amount = miner.GetLevelUpNeedAmount();

        if (miner.purchased == false)
        {
            assetType = eAssetType.Jewel;
            amount = miner.GetPurchaseAmount();
        }

        // If the player cannot afford it, a NotEnoughAssetConfirm box is shown and nothing is
        // deducted or changed.
        if (Singleton<DataManager>.Instance.IsEnoughAsset(assetType, amount) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, assetType, amount, true);
            return;
        }

        // The cost is deducted before purchasing or levelling up.
        Singleton<DataManager>.Instance.UpdateAsset(assetType, -amount);

        if (miner.purchased == false)
        {
            miner.DoPurchase();
            WorldMap.Instance.worldMapMine.AddMiner(miner);
        }
        else
        {
            miner.DoLevelUp();
        }

        UpdateInfo();
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
        return;
    }
}
