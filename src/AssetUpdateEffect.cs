/*
 * Plays a short floating popup for an asset or item gain or loss at a given position, then gives
 * the object back to a pool. Either Show overload stores the pool handle, activates the object
 * with its icon and label hidden, and starts the matching coShow coroutine. The coroutine waits
 * out the delay, fills in the icon and text, then over one second drifts the object upward and
 * fades both widgets using the two curves. At the end it tells AssetUpdateEffectManager to destroy
 * it and returns the stored handle to PoolingManager.
 */
using UnityEngine;
using System.Collections;
using Sysanex;

using CodeStage;

public class AssetUpdateEffect : MonoBehaviour
{
    public AnimationCurve posCurve;
    public AnimationCurve colorCurve;
    public UISprite icon;
    public UILabel amount;
    public UIPanel panel;

    /// <summary>
    /// Pool handle kept from Show so the coroutine can return this object to PoolingManager when
    /// the animation ends.
    /// </summary>
    PoolingObjectInfo poi;

    public void Show(PoolingObjectInfo poi, Vector3 pivotPos, eAssetType assetType, long amount, float delayToShow)
    {
        this.poi = poi;

        gameObject.SetActive(true);

        // The icon and label stay hidden during the delay; the coroutine shows them once it has
        // elapsed.
        this.icon.gameObject.SetActive(false);
        this.amount.gameObject.SetActive(false);
        StartCoroutine(coShow(pivotPos, assetType, amount, delayToShow));
    }
    public void Show(PoolingObjectInfo poi, Vector3 pivotPos, ItemInfo item, long amount, float delayToShow)
    {
        this.poi = poi;

        gameObject.SetActive(true);

        this.icon.gameObject.SetActive(false);
        this.amount.gameObject.SetActive(false);
        StartCoroutine(coShow(pivotPos, item, amount, delayToShow));
    }    

    IEnumerator coShow(Vector3 pivotPos, eAssetType assetType, long amount, float delayToShow)
    {
        if (delayToShow > 0) yield return new WaitForSeconds(delayToShow);

        this.icon.gameObject.SetActive(true);
        this.amount.gameObject.SetActive(true);

        this.transform.position = pivotPos;
        // Asset popups sit at depth 13, raised to 15 for Jewel so jewel popups draw above the
        // others.
        panel.depth = 13;

        this.icon.atlas = Util.GetAssetAtlas(assetType);
        this.icon.spriteName = Util.GetAssetSprite(assetType);

        if (assetType == eAssetType.Jewel) panel.depth = 15;

        // Zero falls into the else branch, so it is shown grey with a minus sign.
        if (amount > 0)
        {
            this.amount.color = Util.ToColor(9, 255, 00);
            this.amount.text = string.Format("+{0}", amount.ToAbbFormat());
        }
        else
        {
            this.amount.color = Util.ToColor(210, 210, 210);
            this.amount.text = string.Format("-{0}", amount.ToAbbFormat());
        }

        Vector3 pos = this.transform.localPosition;
        // The start point is the pivot shifted 17 units left and 20 up in local space; y then
        // rises by up to plusYPos times the curve value.
        pos += new Vector3(-17, 20);
        float orgYPos = pos.y;
        float plusYPos = 20;

        float playTime = 1.0f;
        float sumTime = 0;

        Color color = new Color();

        while (true)
        {
            sumTime += Time.deltaTime;

            float factor = sumTime / playTime;

            pos.y = orgYPos + plusYPos * posCurve.Evaluate(factor);

            color = this.icon.color;
            // Alpha is 1.5 minus the curve value, so a curve value of 0.5 gives full alpha 1.0.
            color.a = 1.5f - colorCurve.Evaluate(factor);
            this.icon.color = color;

            color = this.amount.color;
            color.a = 1.5f - colorCurve.Evaluate(factor);
            this.amount.color = color;

            this.transform.localPosition = pos;

            yield return null;

            // The exit check comes after the yield, so the last frame drawn is the one whose
            // sumTime first passed playTime, and its factor may be slightly above 1.
            if (sumTime > playTime) break;
        }

        AssetUpdateEffectManager.Instance.DoDestroy(this);
        PoolingManager.Instance.ReturnInPooling(this.poi);

        yield return null;

    }
    IEnumerator coShow(Vector3 pivotPos, ItemInfo item, long amount, float delayToShow)
    {
        if (delayToShow > 0) yield return new WaitForSeconds(delayToShow);

        this.icon.gameObject.SetActive(true);
        this.amount.gameObject.SetActive(true);

        this.transform.position = pivotPos;
        panel.depth = 13;

        this.icon.atlas = item.GetAtlas();
        this.icon.spriteName = item.GetSprite();

        // Unlike the asset overload, this one sets no label color, so the text keeps whatever
        // color the label already has.
        if (amount > 0)
        {
            this.amount.text = string.Format("+{0}", amount.ToAbbFormat());
        }
        else
        {
            this.amount.text = string.Format("-{0}", amount.ToAbbFormat());
        }

        Vector3 pos = this.transform.localPosition;
        pos += new Vector3(-17, 20);
        float orgYPos = pos.y;
        float plusYPos = 20;

        float playTime = 1.0f;
        float sumTime = 0;

        Color color = new Color();

        while (true)
        {
            sumTime += Time.deltaTime;

            float factor = sumTime / playTime;

            pos.y = orgYPos + plusYPos * posCurve.Evaluate(factor);

            color = this.icon.color;
            color.a = 1.5f - colorCurve.Evaluate(factor);
            this.icon.color = color;

            color = this.amount.color;
            color.a = 1.5f - colorCurve.Evaluate(factor);
            this.amount.color = color;

            this.transform.localPosition = pos;

            yield return null;

            if (sumTime > playTime) break;
        }

        AssetUpdateEffectManager.Instance.DoDestroy(this);
        PoolingManager.Instance.ReturnInPooling(this.poi);

        yield return null;

    }

    /// <summary>
    /// Stops the running coShow, which also skips its DoDestroy and pool return at the end.
    /// </summary>
    public void DoStop()
    {
        StopAllCoroutines();
    }
}
