using UnityEngine;
using Sysanex;

/// <summary>
/// Upgrade popup for a map NPC. It shows level and production speed and spends honor points on the
/// next level.
/// </summary>
public class WorldMapNPCUpgrade : MonoBehaviour, iMessageBox
{
	public UILabel title;
	public UISprite icon;
	public UILabel info;
	public UISprite[] currentProgress;
	public UISprite[] nextProgress;
	public UILabel[] progressTitle;
	public UILabel[] progressInfo;
	public UILabel amount;
	public UILabel buttonLabel;
	public UIButton button;

	private WorldMapNPCInfo npc;

	public void Show(WorldMapNPCInfo npc)
	{
		this.npc = npc;
		info.text = npc.GetNPCInfo();

		UpdateInfo();
	}

	private void UpdateInfo()
	{
		// At max level the button is disabled, both bars are full and the cost shows 0.
		button.isEnabled = !npc.IsMaxLevel();

		if (npc.IsMaxLevel())
		{
			title.text = Locale.Text("업그레이드");
			icon.spriteName = npc.GetUnitSprite();
			progressTitle[0].text = Locale.Text("레벨");
			progressTitle[1].text = Locale.Text("생산 속도");
			progressInfo[0].text = Locale.Text("최대 레벨");
			progressInfo[1].text = npc.GetProductTimeInfo(0);
			currentProgress[0].fillAmount = 1.0f;
			nextProgress[0].fillAmount = 1.0f;
			currentProgress[1].fillAmount = 1.0f;
			nextProgress[1].fillAmount = 1.0f;
			amount.text = "0";
			buttonLabel.text = Locale.Text("업그레이드");
		}
		else
		{
			title.text = string.Format(Locale.Text("{0}레벨로 업그레이드"), npc.level + 1);
			icon.spriteName = npc.GetUnitSprite();
			progressTitle[0].text = Locale.Text("레벨");
			progressTitle[1].text = Locale.Text("생산 속도");
			// For example, level 3 reads "Level 3->Level 4".
			progressInfo[0].text = string.Format("{0} {1}->{2} {3}", Locale.Text("레벨"), npc.level, Locale.Text("레벨"), npc.level + 1);
			progressInfo[1].text = string.Format("{0}->{1}", npc.GetProductTimeInfo(0), npc.GetProductTimeInfo(1));
			amount.text = npc.GetAmountHonorForLevelUp().ToString();
			buttonLabel.text = Locale.Text("업그레이드");
			currentProgress[0].fillAmount = npc.GetProgress(0);
			nextProgress[0].fillAmount = npc.GetProgress(1);
			currentProgress[1].fillAmount = npc.GetProgress(0);
			nextProgress[1].fillAmount = npc.GetProgress(1);
		}
	}

	public void OnClick_Upgrade()
	{
		SoundManager.PlayButtonClick();

		// Cost is checked before anything changes. On a shortage only the not-enough-asset box
		// opens.
		if (!Singleton<DataManager>.Instance.IsEnoughAsset(Sysanex.eAssetType.HonorPoint, npc.GetAmountHonorForLevelUp()))
		{
			SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, Sysanex.eAssetType.HonorPoint, (long)npc.GetAmountHonorForLevelUp(), true);
			return;
		}

		Singleton<DataManager>.Instance.UpdateAsset(Sysanex.eAssetType.HonorPoint, -npc.GetAmountHonorForLevelUp());
		npc.DoLevelUp();
		// Redrawn because cost, bars and max-level state all change after a level-up.
		UpdateInfo();
	}

	public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
	{
	}
}
