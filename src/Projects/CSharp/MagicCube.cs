/*
 * Drives the magic cube crafting window. Show pauses the game, and after a short delay AddItem
 * lists one MagicCubeProductItem per recipe in MagicCubeData and selects the first. Selecting a
 * recipe rebuilds its empty material slots after another delay. OnClick_Run checks the filled
 * slots, inventory space and currency before opening the progress box. That box later calls
 * ConsumeMaterial and then GetResultItem, in that order, because the result uses the counts
 * ConsumeMaterial records. Both delayed steps are started by Invoke with the method name, so
 * renaming AddItem or ShowProductInfo silently stops them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicCube : MonoBehaviour, iMessageBox
{
    public UIPanel panel;
    public UIGrid grid;

    public UILabel title;

    public UISprite assetIcon;
    public UILabel assetAmount;
    public UILabel buttonLabel;

    public UISprite productIcon;
    public UILabel productTitle;
    public UILabel productDescription;
    public UILabel productMaterialTitle;

    public UIGrid materialGrid;
    public UILabel materialAutoSelectLabel;

    /// <summary>
    /// Created on the first Show and kept for later openings.
    /// </summary>
    MagicCubeData magicCubeData;
    SpringPanel springPanel;
    MagicCubeProductItem selectedProductItem;

    List<MagicCubeProductItem> productItemList = new List<MagicCubeProductItem>();
    List<MagicCubeProductMaterialItem> materialItemList = new List<MagicCubeProductMaterialItem>();

    public void Show()
    {
        GameManager.Instance.SetPause(true, false);

        if (this.magicCubeData == null)
        {
            this.magicCubeData = new MagicCubeData();
        }

        Util.SetTitleFont(this.title);
        this.title.text = Locale.Text("매직 큐브");
        this.buttonLabel.text = Locale.Text("돌리기");
        this.productMaterialTitle.text = string.Format("{0}:", Locale.Text("재료"));
        this.materialAutoSelectLabel.text = Locale.Text("재료\r\n자동 선택");

        this.panel.depth = GetComponent<UIPanel>().depth + 1;

        Util.DestroyChild(this.materialGrid.gameObject);
        Util.DestroyChild(this.grid.gameObject);

        // The old children are destroyed above, and the list is rebuilt 0.1 seconds later.
        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        this.selectedProductItem = null;

        this.productItemList.Clear();
        var cubeProductList = this.magicCubeData.productList;
        for (int i = 0; i < cubeProductList.Count; ++i)
        {
            var obj = Util.CreateGameObject(eGamePrefabType.UI, "MagicCubeProductItem");
            obj.transform.SetParent(this.grid.transform);
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            obj.transform.localPosition = Vector3.zero;

            var item = obj.GetComponent<MagicCubeProductItem>();
            item.Init(this, cubeProductList[i]);
            this.productItemList.Add(item);

            // The first recipe is selected while the list is still being filled, so at that point
            // the loop in SetSelected sees only this entry.
            if(i == 0)
            {
                SetSelected(item);
            }
        }

        ResetView();
    }

    /// <summary>
    /// Scrolls the list back to the top. It restores the panel position and clip offset, then stops
    /// any SpringPanel animation and retargets it, so the spring does not pull the list back to an
    /// old scroll point.
    /// </summary>
    void ResetView()
    {
        this.grid.Reposition();
        this.panel.transform.localPosition = new Vector3(0.0f, -64.5f, 0.0f);
        this.panel.clipOffset = new Vector2(0.0f, 176.3f);

        if (this.springPanel == null)
            this.springPanel = this.panel.transform.GetComponent<SpringPanel>();

        if (this.springPanel != null)
        {
            this.springPanel.StopAllCoroutines();
            this.springPanel.target = this.panel.transform.localPosition;
        }
    }

    public void SetSelected(MagicCubeProductItem item)
    {
        // CancelInvoke with no arguments drops every pending Invoke on this component. After quick
        // clicks on several recipes, only the last ShowProductInfo runs.
        CancelInvoke();
        Util.DestroyChild(this.materialGrid.gameObject);
        for (int i = 0; i < this.productItemList.Count; ++i)
        {
            if (item == this.productItemList[i])
            {
                this.productItemList[i].SetSelected(true);
                this.selectedProductItem = this.productItemList[i];

                // The product info and slots are filled 0.1 seconds later, after the old material
                // slots have been destroyed above.
                Invoke("ShowProductInfo", 0.1f);
            }
            else
            {
                this.productItemList[i].SetSelected(false);
            }
        }
    }

    void ShowProductInfo()
    {
        var productInfo = this.selectedProductItem.GetCubeInfo();
        this.productIcon.spriteName = productInfo.productSprite;
        this.productTitle.text = productInfo.productTitle;
        this.productDescription.text = productInfo.productDescript;
        this.assetIcon.atlas = Util.GetAssetAtlas(productInfo.productAsset);
        this.assetIcon.spriteName = Util.GetAssetSprite(productInfo.productAsset);
        this.assetAmount.text = productInfo.productAmount.ToNumberFormat();

        materialItemList.Clear();
        // One empty slot is made per required material; a recipe needing 3 gets 3 plus buttons.
        for (int i = 0; i < productInfo.needMaterialCount; ++i)
        {
            var obj = Util.CreateGameObject(eGamePrefabType.UI, "MagicCubeProductMaterialItem");
            obj.transform.SetParent(this.materialGrid.transform);
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            obj.transform.localPosition = Vector3.zero;

            var item = obj.GetComponent<MagicCubeProductMaterialItem>();
            item.Init(this);
            this.materialItemList.Add(item);
        }

        this.materialGrid.Reposition();
    }

    public void OnClick_Run()
    {
        SoundManager.PlayButtonClick();

        var cubeProductInfo = this.selectedProductItem.GetCubeInfo();

        // Only filled slots count. With 3 needed and 2 filled, the run stops with a
        // not-enough-material toast.
        int usedMaterialCount = 0;
        for (int i = 0; i < this.materialItemList.Count; ++i)
        {
            if(this.materialItemList[i].IsEmpty() == false)
                ++usedMaterialCount;
        }

        if(usedMaterialCount < cubeProductInfo.needMaterialCount)
        {
            Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.NotEnoughMaterial);
            return;
        }

        if (InventoryManager.Instance.IsFullInventory() == true)
        {
            Toast.Instance.Show(eToastType.CenterMessage, eToastMessage.FullInventory);
            return;
        }

        // Missing currency opens a confirm box instead of a toast. The checks run in this order,
        // so a full inventory is reported before missing currency.
        if (Singleton<DataManager>.Instance.IsEnoughAsset(cubeProductInfo.productAsset, cubeProductInfo.productAmount) == false)
        {
            MessageBoxManager.Instance.Show(this, eMessageBoxType.NotEnoughAssetConfirm, cubeProductInfo.productAsset, cubeProductInfo.productAmount);
            return;
        }

        GameManager.Instance.SetPause(true, false);

        // The progress box receives this window and calls back into ConsumeMaterial and
        // GetResultItem.
        MessageBoxManager.Instance.Show(this, eMessageBoxType.MagicCubeProgress, this);
    }

    /// <summary>
    /// Written by ConsumeMaterial and read by GetResultItem within the same run.
    /// </summary>
    int totalMaterialReinforceLevel;
    int materialCount;

    public void ConsumeMaterial()
    {
        this.totalMaterialReinforceLevel = 0;

        var cubeProductInfo = this.selectedProductItem.GetCubeInfo();
        // The cost is deducted before any material is taken.
        Singleton<DataManager>.Instance.UpdateAsset(cubeProductInfo.productAsset, -cubeProductInfo.productAmount);

        // Jewel recipes take one unit from each slot and add up the slots' reinforce levels.
        // Material recipes take the whole stack in the first slot and remember its size.
        if (cubeProductInfo.resultItemType == eItemType.Jewel)
        {
            for (int i = 0; i < this.materialItemList.Count; ++i)
            {
                this.totalMaterialReinforceLevel += (int)this.materialItemList[i].GetItem().reinforceLevel;
                this.materialItemList[i].ConsumeItem(1);
            }
        }
        else if (cubeProductInfo.resultItemType == eItemType.Material)
        {
            this.materialCount = (int)this.materialItemList[0].GetItem().count;
            this.materialItemList[0].ConsumeItem((int)this.materialItemList[0].GetItem().count);
        }
    }

    public ItemInfo GetResultItem()
    {
        var cubeProductInfo = this.selectedProductItem.GetCubeInfo();

        ItemInfo item = null;
        if (cubeProductInfo.resultItemType == eItemType.Jewel)
        {
            item = Singleton<ItemData>.Instance.GetRandomJewel(cubeProductInfo.resultItemQuality);
            // The reinforce level carries over only when the recipe's material reinforce level is
            // 0. Slots at +5, +6 and +7 total 18, which gives floor(18 / 3) = +6, capped at 50.
            if(cubeProductInfo.materialReinfoceLevel == 0)
                item.reinforceLevel = (int)Mathf.Clamp(Mathf.FloorToInt(this.totalMaterialReinforceLevel / 3.0f), 0, 50);
        }
        else if(cubeProductInfo.resultItemType == eItemType.Material)
        {
            item = Singleton<ItemData>.Instance.GetItem(cubeProductInfo.resultItemItemID);
            item.itemQuality = cubeProductInfo.resultItemQuality;
            // The output scales with the consumed stack: 2 per material with 10 consumed gives a
            // count of 20.
            item.count = cubeProductInfo.resultAmount * this.materialCount;
        }

        // The result is added to the inventory one unit per call, item.count times, so each call
        // of this method grants the items again.
        for (int i = 0; i < item.count; ++i)
            InventoryManager.Instance.AddItem(item, 1);

        return item;
    }

    public MagicCubeInfo GetSelectedCubeProductInfo()
    {
        return this.selectedProductItem.GetCubeInfo();
    }

    public List<ItemInfo> GetExcludeItemList()
    {
        List<ItemInfo> result = new List<ItemInfo>();
        for(int i = 0; i < this.materialItemList.Count; ++i)
        {
            var item = this.materialItemList[i].GetItem();
            if (item == null)
                continue;

            result.Add(item);
        }

        return result;
    }

    public void OnClick_AutoSelectMaterial()
    {
        SoundManager.PlayButtonClick();

        var cubeProductInfo = this.selectedProductItem.GetCubeInfo();

        // The search is given an empty exclusion list, so items already placed in slots are not
        // filtered out.
        List<Item> itemSlotList = InventoryManager.Instance.GetCubeMaterialItemList(new List<ItemInfo>(), cubeProductInfo.materialItemType, cubeProductInfo.materialItemID, cubeProductInfo.materialItemQuality, cubeProductInfo.materialReinfoceLevel);
        // When nothing matches, the existing slots are left as they were.
        if (itemSlotList.Count == 0)
        {
            Toast.Instance.Show(eToastType.CenterMessage, Locale.Text("아이템이 인벤토리에 없습니다."), 0, 2.3f);
            return;
        }

        for (int i = 0; i < this.materialItemList.Count; ++i)
        {
            var material = this.materialItemList[i];
            material.SetEmpty();
        }

        // Fills at most as many slots as the recipe needs. With 2 matches for 3 slots, the third
        // slot stays empty and OnClick_Run will refuse to start.
        int max = Mathf.Clamp(itemSlotList.Count, 0, this.selectedProductItem.GetCubeInfo().needMaterialCount);

        for (int i = 0; i < max; ++i)
        {
            var material = this.materialItemList[i];
            material.SetItem(itemSlotList[i].GetItem());
        }
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
