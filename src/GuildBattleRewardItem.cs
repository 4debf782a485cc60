/*
 * Fills one reward row with its rank tier, guild point amount and the first reward asset. Item
 * rewards always show the blessing jewel icon and name, and other asset types use their generic
 * icon and name.
 */
using Sysanex;
using UnityEngine;

public class GuildBattleRewardItem : MonoBehaviour
{
	public UILabel ranking;

	public UILabel guildPoint;

	public UISprite assetIcon;

	public UILabel assetAmount;

	private GuildBattleRewardAsset reward;

	public void Init(GuildBattleRewardAsset reward)
	{
		this.reward = reward;
		ranking.text = Util.GetGuildBattleRewardTierString(reward.tier);
		guildPoint.text = string.Format("{0} {1}{2}", Locale.Text("길드 포인트"), reward.guildPointAmount, Locale.Text("점"));
		// Only index 0 of the asset and amount arrays is read, so a reward with several assets
		// shows just the first.
		if (reward.asset[0] == eAssetType.Item)
		{
			ItemInfo item = Singleton<ItemData>.Instance.GetItem(eItemID.BlessingJewel);
			// Quality A is set on the item info before its atlas and sprite are read.
			item.itemQuality = eItemQuality.A;
			assetIcon.atlas = item.GetAtlas();
			assetIcon.spriteName = item.GetSprite();
			assetAmount.text = string.Format("{0} {1}{2}", item.GetItemName(), reward.amount[0], Util.GetAssetAmountString(reward.asset[0]));
		}
		else
		{
			assetIcon.atlas = Util.GetAssetAtlas(reward.asset[0]);
			assetIcon.spriteName = Util.GetAssetSprite(reward.asset[0]);
			assetAmount.text = string.Format("{0} {1}{2}", Util.GetAssetString(reward.asset[0]), reward.amount[0], Util.GetAssetAmountString(reward.asset[0]));
		}
	}
}
