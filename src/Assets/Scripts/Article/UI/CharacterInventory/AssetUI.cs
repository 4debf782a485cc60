/*
 * Manages the asset bar: default Jewel and Gold entries plus entries that other screens add for
 * extra asset types or items. Each AddAsset overload builds its entries one frame later in its own
 * coroutine, so calling the same overload again stops the pending build. UpdateAsset finds the
 * matching entry in addedAssetList, may show a floating effect and starts the entry's count
 * animation. ClearAddedAsset destroys the grid children and resets the list to the defaults;
 * ArtifactUI.Show calls it before adding its materials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetUI : SingletonMono_Destroyable<AssetUI>, iMessageBox
{
    /// <summary>
    /// Init and ClearAddedAsset both seed this with the default entries, so lookups and the
    /// duplicate check include Jewel and Gold.
    /// </summary>
    List<AssetItem> addedAssetList = new List<AssetItem>();

    public UIGrid grid;

    public AssetItem[] defaultAsset;

    IEnumerator ieAddAsset1 = null;
    IEnumerator ieAddAsset2 = null;

    public void Init()
    {
        defaultAsset[0].Init(Sysanex.eAssetType.Jewel);
        defaultAsset[1].Init(Sysanex.eAssetType.Gold);

        addedAssetList.AddRange(defaultAsset);

        Util.DestroyChild(grid.gameObject, true);
    }

    public void ClearAddedAsset()
    {
        addedAssetList.Clear();
        addedAssetList.AddRange(defaultAsset);
        Util.DestroyChild(grid.gameObject, true);
    }

    public void AddAsset(params Sysanex.eAssetType[] asset)
    {
        if (ieAddAsset1 != null)
            StopCoroutine(ieAddAsset1);
        ieAddAsset1 = coAddAsset(asset);
        StartCoroutine(ieAddAsset1);
    }

    public void AddAsset(params ItemInfo[] item)
    {
        if (ieAddAsset2 != null)
            StopCoroutine(ieAddAsset2);
        ieAddAsset2 = coAddAsset(item);
        StartCoroutine(ieAddAsset2);
    }

    IEnumerator coAddAsset(Sysanex.eAssetType[] asset)
    {
        // Waits one frame, so entries appear the frame after AddAsset; a stop in between cancels
        // the whole batch.
        yield return null;

        for (int i = 0; i < asset.Length; i++)
        {
            // Types already present, defaults included, are skipped. A type repeated in one call
            // is added once, since the first copy joins the list before the second is checked.
            bool	isAddAsset = true;
            for (int j = 0; j < addedAssetList.Count; j++)
            {
                if (asset[i] == addedAssetList[j].GetAssetType())
                {
                    isAddAsset = false;
                    break;
                }
            }
            if (isAddAsset == false)
                continue;

            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "AssetItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            AssetItem assetItem = go.GetComponent<AssetItem>();
            assetItem.Init(asset[i]);

            addedAssetList.Add(assetItem);
        }
        grid.Reposition();
        ieAddAsset1 = null;
        yield return null;
    }

    IEnumerator coAddAsset(ItemInfo[] item)
    {
        yield return null;

        // Unlike the asset-type overload, items are not checked for duplicates, so adding the same
        // item twice gives two entries.
        for (int i = 0; i < item.Length; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "AssetItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            AssetItem assetItem = go.GetComponent<AssetItem>();
            assetItem.Init(item[i]);

            addedAssetList.Add(assetItem);
        }
        grid.Reposition();
        ieAddAsset2 = null;
        yield return null;
    }

    public AssetItem GetAssetItem(Sysanex.eAssetType asset)
    {
        for (int i = 0; i < addedAssetList.Count; i++)
        {
            AssetItem assetItem = addedAssetList[i];
            if (assetItem.GetAssetType() == asset)
                return assetItem;
        }
        return null;
    }

    public AssetItem GetAssetItem(ItemInfo searchItem)
    {
        // Returns the first matching entry; non-item entries are skipped before GetItem is read.
        for (int i = 0; i < addedAssetList.Count; i++)
        {
            AssetItem assetItem = addedAssetList[i];
            if (assetItem.GetAssetType() != Sysanex.eAssetType.Item)
                continue;
            // 아이템ID가 다르면 스킵
            if (assetItem.GetItem().itemID != searchItem.itemID)
                continue;
            // 아이템등급이 다르면 스킵
            if (assetItem.GetItem().itemQuality != searchItem.itemQuality)
                continue;
            return assetItem;
        }
        return null;
    }

    public void UpdateAsset(Sysanex.eAssetType asset, long prevAmount, long updateAmount)
    {
        AssetItem assetItem = GetAssetItem(asset);
        if (assetItem == null)
            return;

        // For asset types the count animation always runs and only the floating effect depends on
        // the performance option. The item overload below returns before both when the option is
        // 0.
        if (GameOption.GetOptionValue(eOptionType.GamePerformance) > 0)
            SingletonMono_Destroyable<AssetUpdateEffectManager>.Instance.Show(assetItem.transform.position, asset, updateAmount);

        assetItem.UpdateAssetAmount(prevAmount);
    }

    public void UpdateAsset(ItemInfo updateItem, long prevAmount, long updateAmount)
    {
        if (GameOption.GetOptionValue(eOptionType.GamePerformance) == 0)
            return;

        AssetItem assetItem = GetAssetItem(updateItem);
        if (assetItem == null)
            return;

        SingletonMono_Destroyable<AssetUpdateEffectManager>.Instance.Show(assetItem.transform.position, updateItem, updateAmount);

        assetItem.UpdateAssetAmount(prevAmount);
    }

    public void OnClick_Item()
    {
        // Each guard returns without the click sound. The list opens only after the prologue and
        // while none of the checked screens is showing.
        if (Singleton<DataManager>.Instance.userData.IsFinishedShowPrologue() == false)
            return;

        if (SingletonMono_Destroyable<MessageBoxManager>.Instance.IsShowMessageBox(eMessageBoxType.WorldMapDungeon))
            return;

        if (SingletonMono_Destroyable<CharacterInventoryUI>.Instance.IsShow())
            return;

        if (SingletonMono_Destroyable<HeroUI>.Instance.IsShowTeamManagementUI())
            return;

        SoundManager.PlayButtonClick();
        SingletonMono_Destroyable<MessageBoxManager>.Instance.Show(this, eMessageBoxType.MyAssetList);
    }

    public void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go)
    {
    }
}
