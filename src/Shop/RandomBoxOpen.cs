/*
 * Shows a random-box result and mails the shown item to the player as soon as it appears. The OK
 * button only closes the message box.
 */
using UnityEngine;
using Sysanex;
using System.Collections.Generic;

public class RandomBoxOpen : MonoBehaviour
{
	public Item item;
	public UILabel itemName;
	public UILabel ok;

	public void Show(ItemInfo item)
	{
		itemName.text = item.GetItemNameBBCode();
		this.item.SetItem(item, false, false, true, false, false);

		ok.text = Locale.Text("메일로 받기");

		MailInfo mail = new MailInfo();
		mail.title = item.GetItemName();
		mail.assetList = new List<AssetInfoClass>();
		// The mail copies the shown item's ID, quality and both random seeds.
		mail.assetList.Add(new AssetInfoClass() { assetType = eAssetType.Item, itemID = item.itemID, itemQuility = item.itemQuality, randomSeed = item.randomSeed, randomSeed2 = item.randomSeed2 }) ;

		DataManager.Instance.userData.AddMail(mail, 7);

		// Saving runs separately, 0.4 s after the mail is added.
		Invoke("Save", 0.4f);
	}

	void Save()
	{
		// Jewel items always force a save. Other items do so only when Random.Range(0, 3), which
		// returns 0, 1 or 2, gives 0, about one time in three.
		if( this.item.GetItem().IsJewel())
		{
			DataManager.Instance.ForceSaveData(true,false,true);
		}
		else
		{
			if (UnityEngine.Random.Range(0, 3) == 0)
				DataManager.Instance.ForceSaveData(true,false,true);
		}
	}

	public void OnClick_Get()
	{
		SoundManager.PlayButtonClick();

		SingletonMono_Destroyable<MessageBoxManager>.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
