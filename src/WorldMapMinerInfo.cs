/*
 * Models one purchasable gold miner on the world map and its timed production. Update adds
 * Time.deltaTime to sumTime and, once a production period has passed, credits gold through
 * DataManager and shows it on the attached WorldMapMiner view. Update does nothing until
 * GameManager is initialised, SetStartedMining has been called and the miner is purchased.
 * SetStartedMining also works out the gold earned since the last save, which is held until
 * ResetOfflineAccureGold.
 */
using UnityEngine;
using Sysanex;

public class WorldMapMinerInfo : WorldMapMinerInfoClass
{
    eMinerType minerType;
    bool startedMining;
    // 광산 생산속도
    float sumTime = 0.0f;
    // 광산 오프라인 누적보상
    long offlineAccureGold = 0;

    WorldMapMiner miner;

    /// <summary>
    /// Kept equal to level * 2 by the constructor, DoPurchase and DoLevelUp.
    /// </summary>
    public int prevLevel;

    public WorldMapMinerInfo() { }

    public WorldMapMinerInfo(int mineLevel, eMinerType minerType)
    {
        this.mineLevel = mineLevel;
        this.minerType = minerType;

        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:

                break;
            case eMinerType.Miner:

                break;
            case eMinerType.ExpertMinder:

                break;
        }

        // level is inherited and not set here, so this doubles whatever value it holds at
        // construction.
        prevLevel = level * 2;
    }

    public void SetMiner(WorldMapMiner miner)
    {
        this.miner = miner;
    }

    public void Update()
    {
        if (!GameManager.inited)
        {
            return;
        }

        if (!startedMining)
        {
            return;
        }

        if (!purchased)
        {
            return;
        }

        // The payout happens on the frame after sumTime reaches the period, and the reset to zero
        // drops any overshoot. Each cycle therefore runs slightly longer than GetProductSpeed
        // seconds.
        if (sumTime < GetProductSpeed())
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            sumTime = 0.0f;

            Singleton<DataManager>.Instance.UpdateAsset(eAssetType.Gold, GetProductAmount());

            // 시간 지난뒤 채굴되고 보여줌.
            if (miner != null)
                miner.ShowMiningGold(GetProductAmount());
        }
    }

    public float GetProgress()
    {
        return sumTime / GetProductSpeed();
    }

    public string GetMinerName()
    {
        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                return Locale.Text("수습 광부");
            case eMinerType.Miner:
                return Locale.Text("일반 광부");
            case eMinerType.ExpertMinder:
                return Locale.Text("전문 광부");
        }

        return string.Empty;
    }

    public int GetProductSpeed()
    {
        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                return 300;
            case eMinerType.Miner:
                return 240;
            case eMinerType.ExpertMinder:
                return 180;
        }

        return 300;
    }

    public int GetProductAmount()
    {
        int amount = 0;

        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                // Example for level 1: (2^1.02 + 1) * 2.6 ≈ 3.028 * 2.6 ≈ 7.87, which rounds to 8.
                amount = Mathf.RoundToInt((Mathf.Pow(level + 1, 1.02f) + 1) * 2 * 1.3f);
                break;
            case eMinerType.Miner:
                amount = Mathf.RoundToInt((Mathf.Pow(level + 1, 1.05f) + 2) * 2 * 1.3f);
                break;
            case eMinerType.ExpertMinder:
                amount = Mathf.RoundToInt((Mathf.Pow(level + 1, 1.10f) + 3) * 2 * 1.3f);
                break;
        }

        
         // Adds the guild gold-gain fraction on top and rounds again. With a gain of 0.1, the 8
         // above becomes 8.8 and rounds to 9.
         amount = Mathf.RoundToInt(amount + (amount * Singleton<DataManager>.Instance.userData.userGuildData.guildInfo.GetMineGoldGain()));
        

        return amount;
    }

    public int GetLevelUpNeedAmount()
    {
        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                // Level 1 example: 2^1.1 ≈ 2.144, times 500 plus 10 ≈ 1081.7, which rounds to
                // 1082.
                return Mathf.RoundToInt(Mathf.Pow(level + 1, 1.10f) * 500 + 10);
            case eMinerType.Miner:
                return Mathf.RoundToInt(Mathf.Pow(level + 1, 1.10f) * 800 + 10);
            case eMinerType.ExpertMinder:
                return Mathf.RoundToInt(Mathf.Pow(level + 1, 1.10f) * 1000 + 10);
        }

        return 1;
    }

    public int GetPurchaseAmount()
    {
        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                return 100;
            case eMinerType.Miner:
                return 200;
            case eMinerType.ExpertMinder:
                return 500;
        }

        return 1;
    }

    public void DoPurchase()
    {
        purchased = true;
        level = 1;
        prevLevel = level * 2;
    }

    public void DoLevelUp()
    {
        level++;
        prevLevel = level * 2;
    }

    public void SetStartedMining()
    {
        // startedMining is set before the purchase check, so an unpurchased miner starts producing
        // in Update as soon as it is bought, but gets no offline gold.
        startedMining = true;

        if (!purchased)
            return;

        // The time since the last save is clamped to 0..259200 seconds, the same 72-hour limit as
        // the dungeon cooldown.
        long diffSec = Util.Clamp(Util.GetDiffSec(Util.Now(), SingletonMono_Destroyable<GameManager>.Instance.GetLastSaveTime()), 0, 259200);

        // Only whole periods count: 1000 seconds at a 300-second period gives 3, each paid at the
        // current GetProductAmount.
        int count = Mathf.FloorToInt((float)diffSec / GetProductSpeed());

        offlineAccureGold = count * GetProductAmount();
    }

    public string GetUnitAniName()
    {
        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                return "Miner";
            case eMinerType.Miner:
                return "Miner2";
            case eMinerType.ExpertMinder:
                return "Miner3";
        }

        return "Miner";
    }

    public string GetSprite()
    {
        switch (minerType)
        {
            case eMinerType.ProbationaryMiner:
                return "miner";
            case eMinerType.Miner:
                return "miner2";
            case eMinerType.ExpertMinder:
                return "miner3";
        }

        return "miner";
    }

    public eMinerType GetMinerType()
    {
        return minerType;
    }

    public long GetOfflineAccureGold()
    {
        return offlineAccureGold;
    }

    public void ResetOfflineAccureGold()
    {
        offlineAccureGold = 0;
    }



}
