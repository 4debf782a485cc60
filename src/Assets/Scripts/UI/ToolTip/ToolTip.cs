/*
 * Builds and shows a single timed tooltip, either as a small one-line label or as a larger titled
 * window, placed next to the UI object that was clicked. Asset and item overloads each build a
 * rich-text string and pass it on to the plain-text Show. That Show sets the layer, restarts the
 * display timer and starts the coSetPos coroutine to position the object. Update counts the shared
 * isShow, sumTime and sustainTime fields until the limit is reached, then calls Hide, which closes
 * both the label and the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class ToolTip : SingletonMono_Destroyable<ToolTip>
{
    public GameObject		    tooltipObject;
    public UILabel			    text;
    public UISprite				frame;
    public GameObject			windowObject;
    public UILabel				windowTitle;
    public UILabel				windowText;

    /// <summary>
    /// Timer state shared by the Show methods and Update: the tooltip stays up while sumTime is
    /// below sustainTime, which is 5 seconds for labels and 15 for windows.
    /// </summary>
    bool    isShow              = false;
    float   sumTime             = 0f;
    float   sustainTime         = 5f;
    
    public void Show(AssetInfoClass asset, UISprite sprite, ePosDirection posDirection = ePosDirection.Auto)
    {
        // Russian text needs a different font on the tooltip hierarchy before any text is assigned
        // to it.
        if (Singleton<Locale>.Instance.GetCurrentSupportLanguage() == eSupportLanguage.Russian)
        {
            Util.SetFont(tooltipObject.transform);
        }

        isShow = true;
        
        // Item assets are turned into a full ItemInfo from their id, quality and random seeds, so
        // their tooltip can list stats. All other asset types get a single line made of the asset
        // name, a formatted amount and a unit suffix.
        if (asset.assetType == eAssetType.Item)
        {
            ItemInfo    tempItem        = Singleton<ItemData>.Instance.GetItem(asset.itemID);
            tempItem.itemQuality        = (eItemQuality)asset.itemQuility;
            tempItem.randomSeed         = asset.randomSeed;
            tempItem.randomSeed2        = asset.randomSeed2;
            // SetData runs after quality and seeds are set, so the stats it derives reflect this
            // asset's values.
            tempItem.SetData();

            Show(tempItem, sprite.gameObject, posDirection);
        }
        else
        {
            Show(sprite.gameObject, string.Format("{0} {1}{2}", Util.GetAssetString(asset.assetType), asset.amount.ToNumberFormat(), Util.GetAssetAmountString(asset.assetType)), posDirection);
        }
    }
    
    public void Show(ItemInfo item, GameObject pivotObject, ePosDirection posDirection = ePosDirection.Center)
    {
        item.SetData();

        string          itemDesc        = string.Empty;
        string          socketItemDesc  = string.Empty;
        
        // Stat lines are listed only for a single equipment item. Stacks and non-equipment items
        // show just their name.
        if(item.count == 1)
        {
            if (item.IsEquipmentItem() == true)
            {
                string              tempStr         = string.Empty;
                bool                isFirst         = true;

                // Walks stat types 0 to 13 and, within each, the two calc types, Value then
                // Percentage. Only stats the item actually has are added, one per line. isFirst
                // keeps a line break from appearing before the first entry.
                for(int i = 0;i < 14;i++)
                {
                    eStatType       type            = (eStatType)i;
                    for (int j = 0; j < 2; j++)
                    {
                        eStatValueCalcType calcType     = (eStatValueCalcType)j;
                        if (item.IsExistStat(type, calcType) == false)
                        {
                            continue;
                        }

                        if (isFirst == true)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            tempStr += string.Format("\r\n");
                        }

                        if (calcType == eStatValueCalcType.Value)
                        {
                            if (item.IsJewel())
                            {
                                tempStr += string.Format("{0}: [00FF00]{1}[-] [9F9F9F]({2}: {3})[-]", Util.GetStatName(type, item.itemID), StatData.Instance.GetStatString(type, item, calcType), Locale.Text("등급"), item.GetStatRatingString(type, item.GetStatIndex(type)));
                            }
                            else
                            {
                                tempStr += string.Format("{0}: [00FF00]{1}[-]", Util.GetStatName(type, item.itemID), StatData.Instance.GetStatString(type, item, calcType));
                            }
                        }
                        else
                        {
                            if (item.IsJewel())
                            {
                                // Percentage lines also show the flat bonus the percent yields on
                                // the Value stat. For example, with Value 200 and Percentage 15,
                                // the result is 200 * (15 / 100.0f) = 30, shown as "+15%(+30)".
                                // Jewels add a grade rating in grey.
                                tempStr += string.Format("{0}: [00FF00]+{1}%(+{2})[-] [9F9F9F]({3}: {4})[-]", Util.GetStatName(type, item.itemID), item.GetStatLongValue(type, calcType), Util.ToLong(item.GetStatLongValue(type, eStatValueCalcType.Value) * (item.GetStatLongValue(type, eStatValueCalcType.Percentage) / 100.0f)).ToNumberFormat(), Locale.Text("등급"), item.GetStatRatingString(type, item.GetStatIndex(type)));
                            }
                            else
                            {
                                tempStr += string.Format("{0}: [00FF00]+{1}%(+{2})[-]", Util.GetStatName(type, item.itemID), item.GetStatLongValue(type, calcType), Util.ToLong(item.GetStatLongValue(type, eStatValueCalcType.Value) * (item.GetStatLongValue(type, eStatValueCalcType.Percentage) / 100.0f)).ToNumberFormat());
                            }
                        }
                    }
                }
                itemDesc        = string.Format("{0}\r\n{1}", item.GetItemNameBBCode(), tempStr);

                // A socketed gem's stats go through the same double loop, always with the grade
                // suffix, into socketItemDesc. That text is appended only in the lootWhere
                // branches below.
                if (item.HasSocketItem() == true)
                {
                    tempStr         = string.Empty;
                    isFirst         = true;
                    ItemInfo        socketItem  = item.GetSocketItem();

                    for (int i = 0; i < 14; i++)
                    {
                        eStatType       type            = (eStatType)i;
                        for (int j = 0; j < 2; j++)
                        {
                            eStatValueCalcType calcType     = (eStatValueCalcType)j;
                            if (socketItem.IsExistStat(type, calcType) == false)
                            {
                                continue;
                            }

                            if (isFirst == true)
                            {
                                isFirst = false;
                            }
                            else
                            {
                                tempStr += string.Format("\r\n");
                            }

                            if (calcType == eStatValueCalcType.Value)
                            {
                                tempStr += string.Format("{0}: [00FF00]{1}[-] [9F9F9F]({2}: {3})[-]", Util.GetStatName(type, item.itemID), StatData.Instance.GetStatString(type, socketItem, calcType), Locale.Text("등급"), socketItem.GetStatRatingString(type, socketItem.GetStatIndex(type)));
                            }
                            else
                            {
                                tempStr += string.Format("{0}: [00FF00]+{1}%(+{2})[-] [9F9F9F]({3}: {4})[-]", Util.GetStatName(type, item.itemID), socketItem.GetStatLongValue(type, calcType), Util.ToLong(socketItem.GetStatLongValue(type, eStatValueCalcType.Value) * (socketItem.GetStatLongValue(type, eStatValueCalcType.Percentage) / 100.0f)).ToNumberFormat(), Locale.Text("등급"), socketItem.GetStatRatingString(type, socketItem.GetStatIndex(type)));
                            }
                        }
                    }
                    socketItemDesc  = string.Format("\r\n\r\n{0}: {1}\r\n{2}", Locale.Text("소켓"), socketItem.GetItemNameBBCode(), tempStr);

                }
            }
            else
            {
                itemDesc        = string.Format("{0}", item.GetItemNameBBCode());
            }
        }
        else
        {
            itemDesc            = string.Format("{0}", item.GetItemNameBBCode());
        }

        // With lootWhere All, a non-empty shortTooltip replaces the socket block with a [sub]
        // line. For the world map dungeon, a localized reward note and the socket block are added.
        // Any other lootWhere value keeps itemDesc without the socket text.
        if (item.lootWhere == eLootWhere.All)
        {
            if(item.shortTooltip != string.Empty)
            {
                itemDesc = string.Format("{0}\r\n[sub]{1}[/sub]", itemDesc, item.shortTooltip);
            }
            else
            {
                itemDesc            = string.Format("{0}{1}", itemDesc, socketItemDesc);
            }
        }
        else if(item.lootWhere == eLootWhere.WorldMapDungeon)
        {
            itemDesc            = string.Format("{0}\r\n[sub]{1}[/sub]{2}", itemDesc, Locale.Text("* 월드맵 던전 클리어 보상"), socketItemDesc);
        }

        Show(pivotObject, itemDesc, posDirection);
    }
    
    /// <summary>
    /// Entry point for every label tooltip. Each call resets the timer to 5 seconds, so a new Show
    /// restarts the countdown for one already showing. setWorldMapLayer decides whether the tooltip
    /// draws on the world map UI layer or the message box layer.
    /// </summary>
    public void Show(GameObject pivotObject, string text, ePosDirection posDirection = ePosDirection.Auto, bool setWorldMapLayer = false)
    {
        if(setWorldMapLayer == true)
        {
            Util.SetLayer(transform, eLayerType.WorldMapUI);
        }
        else
        {
            Util.SetLayer(transform, eLayerType.MessageBox);
        }

        isShow              = true;
        sumTime             = 0f;
        sustainTime         = 5f;
        
        this.text.text      = text;

        StartCoroutine(coSetPos(tooltipObject, pivotObject, posDirection));
    }
    
    /// <summary>
    /// Shows the titled window instead of the label, for 15 seconds. The title is given the body
    /// label's width so the two line up.
    /// </summary>
    public void ShowWindowToolTip(GameObject pivotObject, string title, string text, ePosDirection posDirection = ePosDirection.Auto, float offsetX = 0f, float offsetY = 0f)
    {
        isShow              = true;
        
        Util.SetLayer(gameObject.transform, eLayerType.MessageBox);

        sumTime             = 0f;
        sustainTime         = 15f;

        windowTitle.text    = title;
        windowText.text     = text;
        windowTitle.width   = windowText.width;
        
        StartCoroutine(coSetPos(windowObject, pivotObject, posDirection, offsetX, offsetY));
    }

    /// <summary>
    /// Places the given object next to the pivot and only then makes it visible, so it never shows
    /// at a stale position. Positions are worked out in screen space with the UI camera.
    /// </summary>
    IEnumerator coSetPos(GameObject tooltipObject, GameObject pivotObject, ePosDirection posDirection = ePosDirection.Auto, float offsetX = 0f, float offsetY = 0f)
    {
        yield return null;                  // 여기서 한프레임을 쉬지 않으면, 조건에 따라 UILabel의 많은 필드가 업데이트가 안되는 경우가 생김.
        
        if (posDirection == ePosDirection.None)
        {
            posDirection                    = ePosDirection.Center;
        }

        // Hidden while it is moved, then shown again at the end.
        tooltipObject.gameObject.SetActive(false);
        
        var         pos                     = pivotObject.transform.position;
        var         scrPos                  = UIManager.Instance.uiCamera.WorldToScreenPoint(pos);

        // Fraction of screen height where the pivot sits. Below 0.2 counts as the bottom band. For
        // example, at Screen.height 1000 and a pivot at y 150, the ratio is 0.15, so the tooltip
        // is pushed up by 50 pixels to y 200.
        var         heightRatio             = scrPos.y / Screen.height;
        
        if(posDirection == ePosDirection.Center)
        {
            // Center mode moves up near the bottom edge and down 5% of screen height everywhere
            // else, then adds the offsets in world units.
            if (heightRatio < 0.2f)
            {
                scrPos.y           = scrPos.y + (Screen.height * 0.05f);
            }
            else
            {
                scrPos.y           = scrPos.y - (Screen.height * 0.05f);
            }
            var     screenPos       = UIManager.Instance.uiCamera.ScreenToWorldPoint(scrPos);
            screenPos.x             = screenPos.x + offsetX;
            screenPos.y             = screenPos.y + offsetY;

            tooltipObject.transform.position = screenPos;
        }
        else
        {
            // Side modes only lift the tooltip near the bottom edge. The horizontal shift happens
            // after one more frame, in local coordinates.
            if (heightRatio < 0.2f)
            {
                scrPos.y = scrPos.y + (Screen.height * 0.05f);
            }

            var         worldPos        = UIManager.Instance.uiCamera.ScreenToWorldPoint(scrPos);
            tooltipObject.transform.position    = worldPos;

            yield return null;
            
            var         localPos        = tooltipObject.transform.localPosition;


            // Shifts sideways by the frame width divided by 1.5. For example, a frame 300 wide
            // moves 200 units left for Left, and right for any other direction.
            if (posDirection == ePosDirection.Left)
            {
                localPos.x          = localPos.x - (frame.width / 1.5f);
            }
            else
            {
                localPos.x          = localPos.x + (frame.width / 1.5f);
            }

            localPos.x              = localPos.x + offsetX;
            localPos.y              = localPos.y + offsetY;
            
            tooltipObject.transform.localPosition = localPos;
        }

        tooltipObject.gameObject.SetActive(true);
        
        yield return null;
    }

	void Update()
    {
        if (isShow == true)
        {
            // Counts time only while shown. Once sumTime reaches sustainTime, Hide runs, which
            // clears isShow and stops the counting.
            if (sumTime < sustainTime)
            {
                sumTime             = sumTime + Time.deltaTime;
            }
            else
            {
                Hide();
            }
        }
    }
    
    /// <summary>
    /// Closes both the label tooltip and the window tooltip, whichever one is open.
    /// </summary>
    public void Hide()
    {
        isShow                      = false;
        tooltipObject.gameObject.SetActive(false);

        windowObject.gameObject.SetActive(false);
    }

    public void OnClick_Hide()
    {
        Hide();
    }
}
