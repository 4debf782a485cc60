/*
 * Plays pooled effect prefabs over NGUI widgets. ShowEffect takes an effect from PoolingManager,
 * places it on the effect layer at the icon's screen position and records it in effectList. Update
 * returns each effect to the pool once its playTime has elapsed. Only one effect of each type
 * stays alive, because ShowEffect first clears older effects of the same type.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIEffectInfo
{
    public float playTime;
    public PoolingObjectInfo poi;
    public float sumTime;
    public eEffectType effectType;
}
public class NGUIEffectManager : SingletonMono<NGUIEffectManager>
{
    public GameObject container;

    List<NGUIEffectInfo> effectList = new List<NGUIEffectInfo>();

    public void Init()
    {
    }

    void Update()
    {
        // Walks backward so that RemoveAt does not skip the next entry.
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            NGUIEffectInfo effectInfo = effectList[i];
            // Clamping to playTime makes the equality check below exact. A playTime of 0 is
            // released on the next frame.
            effectInfo.sumTime = Mathf.Clamp(effectInfo.sumTime + Time.deltaTime, 0.0f, effectInfo.playTime);
            if (effectInfo.sumTime == effectInfo.playTime)
            {
                SingletonMono<PoolingManager>.Instance.ReturnInPooling(effectInfo.poi);
                effectList.RemoveAt(i);
            }
        }
    }

    public void ShowEffect(eEffectType effectType, UISprite icon, float playTime)
    {
        NGUIEffectInfo effectInfo = new NGUIEffectInfo();
        effectInfo.poi = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.Effect, effectType.ToString());
        effectInfo.playTime = playTime;
        effectInfo.effectType = effectType;

        // Runs before Add, so only older effects of this type are returned to the pool, not the
        // one just taken.
        ClearAll(effectType);

        Util.SetLayer(effectInfo.poi.go.transform, eLayerType.NGUIEffect);
        effectInfo.poi.go.transform.SetParent(container.transform);
        effectInfo.poi.go.transform.localScale = Vector3.one;
        effectInfo.poi.go.transform.localRotation = Quaternion.identity;

        // Maps the icon's position through screen space from the UI camera to the effect camera. z
        // is then fixed at 10 so the effect sits at a set depth for that camera.
        Vector3 screenPos = SingletonMono_Destroyable<UIManager>.Instance.uiCamera.WorldToScreenPoint(icon.transform.position);
        Vector3 screenPos2 = SingletonMono_Destroyable<UIManager>.Instance.uiEffectCamera.ScreenToWorldPoint(screenPos);
        screenPos2.z = 10;

        effectInfo.poi.go.transform.position = screenPos2;

        effectList.Add(effectInfo);
    }

    public void ClearAll(eEffectType effectType)
    {
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            NGUIEffectInfo effectInfo = effectList[i];
            if (effectInfo.effectType == effectType)
            {
                SingletonMono<PoolingManager>.Instance.ReturnInPooling(effectInfo.poi);
                effectList.RemoveAt(i);
            }
        }
    }

    public void ClearAll()
    {
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            NGUIEffectInfo effectInfo = effectList[i];
            SingletonMono<PoolingManager>.Instance.ReturnInPooling(effectInfo.poi);
            effectList.RemoveAt(i);
        }
    }

}
