/*
 * Fills one reward row: a tier text plus exactly two asset slots. Each slot gets an icon atlas and
 * sprite and a label made of the asset name, amount and amount suffix. reward.asset,
 * reward.amount, icon and title therefore each need at least two entries.
 */
using UnityEngine;
using Sysanex;

public class PvPRewardItem : MonoBehaviour
{
    public UILabel ranking;
    public UISprite[] icon;
    public UILabel[] title;

    private PvPRewardAsset reward;

    public void Init(PvPRewardAsset reward)
    {
        this.reward = reward;

        this.ranking.text = Util.GetPvPRewardTierString(reward.tier);

        for(int i = 0; i < 2; i++)
        {
            this.icon[i].atlas = Util.GetAssetAtlas(reward.asset[i]);
            this.icon[i].spriteName = Util.GetAssetSprite(reward.asset[i]);

            this.title[i].text = string.Format("{0} {1}{2}",
                Util.GetAssetString(reward.asset[i]),
                reward.amount[i],
                Util.GetAssetAmountString(reward.asset[i]));
        }
    }
}
