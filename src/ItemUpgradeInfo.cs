/*
 * Lists how an item looks at each quality from its current one up to S, one row for each quality.
 * Show raises its panel above the main panel, clears the grid and schedules AddItem 0.1 seconds
 * later. AddItem builds each row from a shallow copy set to that quality and then repositions the
 * grid.
 */
using UnityEngine;
using Sysanex;

// 아이템 업그레이드 정보: 품질별로 아이템이 어떻게 되는지 보여준다.
public class ItemUpgradeInfo : MonoBehaviour
{
	public UIPanel mainPanel;
	public UIPanel panel;
	public UIGrid grid;
	public UILabel title;

	ItemInfo item;

	public void Show(ItemInfo item)
	{
		this.item = item;

		Util.SetTitleFont(title);
		title.text = Locale.Text("업그레이드 정보");

		panel.depth = mainPanel.depth + 1;

		Util.DestroyChild(grid.gameObject, true);
		// Invoke finds the method by its string name, so renaming AddItem stops the rows from
		// being built without a compile error.
		Invoke("AddItem", 0.1f);
	}

	void AddItem()
	{
		// Starting at the current quality means an S item gets exactly one row.
		for (int i = (int)item.itemQuality; i <= (int)eItemQuality.S; i++)
		{
			ItemInfo upgradeItem = item.ShallowCopy();
			upgradeItem.itemQuality = (eItemQuality)i;
			upgradeItem.ResetLoadedString();
			upgradeItem.SetData();

			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ItemUpgradeInfoItem");
			go.transform.SetParent(grid.transform);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;

			go.GetComponent<ItemUpgradeInfoItem>().Init(upgradeItem);
		}

		grid.Reposition();
	}
}
