/*
 * Fills a scrollable grid with one ArtifactShopItem for each artifact the user has not bought yet.
 * When none remain, it shows an info label in place of the grid. Show sets the texts, puts the
 * list panel above its own panel and clears the grid. It then uses Invoke to build the rows after
 * 0.1 s and to point the mission arrow at the first row after 0.5 s, so the arrow finds a row only
 * if building has already run. After a purchase, each row calls UpdateGrid, which hides that row
 * and checks again whether any unpurchased artifacts remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtifactShop : MonoBehaviour
{
    public UIPanel	panel;
    public UIGrid	grid;
    public UILabel	title;
    public GameObject	content;
    public UILabel	info;

    List<ArtifactShopItem>	itemList = new List<ArtifactShopItem>();

    SpringPanel				springPanel = null;

    public void Show()
    {
        Util.SetTitleFont(title);

        title.text			= Locale.Text("유물 상점");
        info.text			= Locale.Text("현재 더 이상 구매 가능한 유물 아이템이 없습니다.");

        // The clipped list panel goes one depth above this object's own UIPanel, so its rows draw
        // on top.
        panel.depth = gameObject.GetComponent<UIPanel>().depth + 1;

        UpdateInfo();

        Util.DestroyChild(grid.gameObject, true);
        Invoke("AddItem", 0.1f);
        Invoke("ShowQuestArrow", 0.5f);
    }

    void ShowQuestArrow()
    {
        if (itemList.Count > 0)
            itemList[0].ShowQuestArrow();
    }

    void UpdateInfo()
    {
        if (Singleton<DataManager>.Instance.userData.userArtifactData.GetUnPurchasedArtifactList().Count == 0)
        {
            content.SetActive(false);
            info.gameObject.SetActive(true);
        }
        else
        {
            content.SetActive(true);
            info.gameObject.SetActive(false);
        }
    }

    public void UpdateGrid(ArtifactShopItem item)
    {
        item.gameObject.SetActive(false);
        grid.Reposition();
        UpdateInfo();
    }

    void AddItem()
    {
        // Cleared before rebuilding so the list holds no references to rows that Show already
        // destroyed.
        itemList.Clear();

        List<UserArtifactInfo> artifactList = Singleton<DataManager>.Instance.userData.userArtifactData.GetUnPurchasedArtifactList();
        for (int i = 0; i < artifactList.Count; i++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ArtifactShopItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;
            ArtifactShopItem artifactShopItemUI = go.GetComponent<ArtifactShopItem>();
            artifactShopItemUI.Init(this, artifactList[i]);

            itemList.Add(artifactShopItemUI);
        }
        ResetView();
    }

    void ResetView()
    {
        grid.Reposition();

        // Resets the scroll to fixed start values. The SpringPanel is stopped and retargeted to
        // this same position so a running spring can't pull the view elsewhere.
        panel.transform.localPosition = new Vector3(0f, 51.04f, 0f);
        panel.clipOffset = new Vector2(0f, -171.3f);

        if (springPanel == null)
            springPanel = panel.transform.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }
}
