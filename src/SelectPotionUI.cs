/*
 * Popup that lists the potions held in storage so the player can choose one. Show keeps the list
 * of already chosen potions, clears the previous pick and the grid, and schedules AddItem 0.1 s
 * later. AddItem asks StorageManager for potions given that list. It builds one Item per result,
 * or shows a no-potions message when none come back. SetSelect records the picked Item and closes
 * the message box with Confirm, and the caller then reads the pick through GetSelectedItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectPotionUI : SingletonMono_Destroyable<SelectPotionUI>
{
    public UIPanel mainPanel;
    public UIPanel panel;
    public UIGrid grid;
    public UIScrollView scrollView;
    public UILabel title;
    public UILabel info;

    private SpringPanel springPanel;

    private List<Item> itemList = new List<Item>();
	/// <summary>
	/// Holds a reference to the caller's list, so any change the caller makes before AddItem runs
	/// is seen by the query.
	/// </summary>
	private List<ItemInfo> selectedItemList;
	private Item selectedItem;

    public void Show(List<ItemInfo> selectedItemList)
    {
		this.selectedItemList = selectedItemList;

        // Cleared on every Show, so a popup closed without a pick reads back as null.
        selectedItem = null;

        Util.SetTitleFont(title);

		// Both views stay hidden until AddItem decides which one applies, so old content does not
		// show during the 0.1 s delay.
		panel.gameObject.SetActive(false);
		info.gameObject.SetActive(false);

        title.text = Locale.Text("버프 포션 선택");
		
        panel.depth = mainPanel.depth + 1;

        Util.DestroyChild(grid.gameObject, true);

        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        this.itemList.Clear();

		// This local list shadows the field of the same name. this.itemList below is the field
		// that collects the built Item components.
		List<ItemInfo> itemList = StorageManager.Instance.GetPotionItemList(selectedItemList, false);
		if (itemList.Count > 0)
		{
	        panel.gameObject.SetActive(true);

			for (int i = 0; i < itemList.Count; i++)
			{
				GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "Item");
				go.transform.SetParent(grid.transform);
				go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				go.transform.localPosition = Vector3.zero;

				Item item = go.GetComponent<Item>();
				item.SetItem(itemList[i], false, false, false, false, false);
				item.SetDragScrollView(scrollView);
				item.SetOnClickSelect(true);
				this.itemList.Add(item);
			}
        }
		else
		{
			info.gameObject.SetActive(true);
			info.text = Locale.Text("왕국 창고에 포션이 없습니다.");
        }

        // The grid is repositioned here and again inside ResetView.
        grid.Reposition();

        ResetView();
    }

	/// <summary>
	/// Visibility follows mainPanel's object, not the inner panel that AddItem toggles.
	/// </summary>
	public bool IsShow()
	{
		return mainPanel.gameObject.activeSelf;
	}

    private void ResetView()
    {
        grid.Reposition();

        // Fixed starting y for the scroll panel. SpringPanel is retargeted to it so no earlier
        // scroll motion carries over.
        panel.transform.localPosition = new Vector3(0f, -106.3f, 0f);
        panel.clipOffset = new Vector2(0f, 0f);

        if (springPanel == null)
        {
            springPanel = panel.transform.GetComponent<SpringPanel>();
        }

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

	public Item GetSelectedItem()
	{
		return selectedItem;
	}

	public void SetSelect(Item selectedItem)
	{
		this.selectedItem = selectedItem;

		MessageBoxManager.Instance.CloseMessageBox(eMessageBoxResult.Confirm);
	}
}
