/*
 * Spawns pooled "AssetUpdateEffect" UI objects that show a change in an asset type or an item, and
 * tracks each live one in effectList. The two Show overloads place and reset the object the same
 * way and differ only in what they pass to AssetUpdateEffect.Show. An effect stays in the list
 * until DoDestroy is called with it, or until Clear stops and deactivates every tracked effect at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using Sysanex;

public class AssetUpdateEffectManager : SingletonMono_Destroyable<AssetUpdateEffectManager>
{
    List<AssetUpdateEffect> effectList = new List<AssetUpdateEffect>();

    public void Show(Vector3 pivotPos, eAssetType assetType, long amount, float delayToShow = 0.0f, Transform container = null)
    {
        PoolingObjectInfo fxObject = PoolingManager.Instance.GetPoolingObject(eGamePrefabType.UI, "AssetUpdateEffect");

        // With no container the effect goes under the shared UI effect container; a supplied
        // container also moves the whole hierarchy onto the WorldMapUI layer so it renders with
        // that layer.
        if (container == null)
        {
            fxObject.go.transform.SetParent(UIManager.Instance.uiEffectContainer.transform);
        }
        else
        {
            fxObject.go.transform.SetParent(container);
            Util.SetLayer(fxObject.go.transform, eLayerType.WorldMapUI);
        }

        // Pooled objects keep their last transform, so position and scale are reset after
        // reparenting and before Show positions the effect from pivotPos.
        fxObject.go.transform.localPosition = Vector3.zero;
        fxObject.go.transform.localScale = Vector3.one;

        AssetUpdateEffect temp = fxObject.go.GetComponent<AssetUpdateEffect>();
        temp.Show(fxObject, pivotPos, assetType, amount, delayToShow);

        effectList.Add(temp);
    }

    public void Show(Vector3 pivotPos, ItemInfo item, long amount, float delayToShow = 0.0f, Transform container = null)
    {
        PoolingObjectInfo fxObject = PoolingManager.Instance.GetPoolingObject(eGamePrefabType.UI, "AssetUpdateEffect");

        if (container == null) {
            fxObject.go.transform.SetParent(UIManager.Instance.uiEffectContainer.transform);
        } else {
            fxObject.go.transform.SetParent(container);
            Util.SetLayer(fxObject.go.transform, eLayerType.WorldMapUI);
        }

        fxObject.go.transform.localPosition = Vector3.zero;
        fxObject.go.transform.localScale = Vector3.one;

        AssetUpdateEffect temp = fxObject.go.GetComponent<AssetUpdateEffect>();
        temp.Show(fxObject, pivotPos, item, amount, delayToShow);

        effectList.Add(temp);
    }

    /// <summary>
    /// Removes only the first matching entry, and nothing when the effect is not tracked; it does
    /// not stop or hide the effect itself.
    /// </summary>
    public void DoDestroy(AssetUpdateEffect effect)
    {
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i] == effect)
            {
                effectList.Remove(effect);
                break;
            }
        }
    }

    /// <summary>
    /// Each effect is stopped and deactivated before the list is emptied, so Clear leaves no
    /// visible effect behind even if DoDestroy is never called for it.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < effectList.Count; i++)
        {
            AssetUpdateEffect temp = effectList[i];
            temp.DoStop();
            temp.gameObject.SetActive(false);
        }
        effectList.Clear();
    }
}
