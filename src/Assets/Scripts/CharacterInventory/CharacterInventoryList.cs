/*
 * Builds and scrolls the hero list of the character inventory window. Show clears the grid and
 * rebuilds it 0.1 seconds later through Invoke, which calls AddHeroList by its name string. The
 * rebuild creates one entry per purchased hero, selects the one HeroUI reports as selected and
 * resets the scroll. The window's prev and next actions call SetSelectHero to move the highlight
 * and scroll it into view.
 */
using System.Collections.Generic;
using UnityEngine;

// 캐릭터 인벤토리에 있는 좌측 리스트
public class CharacterInventoryList : SingletonMono_Destroyable<CharacterInventoryList>
{
    public GameObject container;
    public UIPanel panel;
    public UIGrid grid;
    SpringPanel springPanel;

    private List<CharacterInventoryItem> heroList = new List<CharacterInventoryItem>();

    public void Show()
    {
        container.SetActive(true);
        Util.DestroyChild(grid.gameObject, true);

        Invoke("AddHeroList", 0.1f);
    }

    public void Hide()
    {
        container.SetActive(false);
    }

    void AddHeroList()
    {
        heroList.Clear();

        List<UserCharacterInfo> tmpList = Singleton<DataManager>.Instance.userData.userCharacterData.GetPurchasedCharacterList(true);
        for (int i = 0; i < tmpList.Count; i++)
        {
            GameObject itemObject = Util.CreateGameObject(eGamePrefabType.UI, "CharacterInventoryItem");
            itemObject.transform.SetParent(grid.transform);
            itemObject.transform.localScale = new Vector3(1f, 1f, 1f);
            itemObject.transform.localPosition = Vector3.zero;

            CharacterInventoryItem script = itemObject.GetComponent<CharacterInventoryItem>();
            script.Init(tmpList[i]);

            // Passing true here also loads that hero into the window.
            if (HeroUI.Instance.GetSelectedHero() == tmpList[i])
            {
                script.SetSelect(true);
            }

            heroList.Add(script);
        }

        grid.Reposition();

        ResetView();
    }

    private void ResetView(int focusIndex = -1)
    {
        grid.Reposition();

        Vector3 DefaultPanelPos = new Vector3(0f, -0.4594822f, 0f);
        Vector2 DefaultPanelOffset = new Vector2(278f, 0f);

        // Width of the whole grid in the same units as the panel offset; for example, 12 heroes
        // give 12 × 40.72222 ≈ 488.67.
        float gridTotalWidth = heroList.Count * 40.72222f;

        // The first eight entries, and the default of -1, keep the default scroll. Later entries
        // shift the panel left by focusIndex cell widths and the clip offset right by the same
        // amount, both clamped to the grid width.
        if (focusIndex < 8)
        {
            panel.transform.localPosition = DefaultPanelPos;
            panel.clipOffset = DefaultPanelOffset;
        }
        else if (focusIndex != -1)
        {

            float wStep = focusIndex * grid.cellWidth;
            panel.transform.localPosition = DefaultPanelPos + new Vector3(Mathf.Clamp(-wStep, -gridTotalWidth, 0), 0f, 0f);
            panel.clipOffset = new Vector2(Mathf.Clamp(DefaultPanelOffset.x + wStep, 0f, DefaultPanelOffset.x + gridTotalWidth), 0f);
        }
        else
        {
            panel.transform.localPosition = DefaultPanelPos;
            panel.clipOffset = DefaultPanelOffset;
        }

        if (springPanel == null)
            springPanel = panel.transform.GetComponent<SpringPanel>();

        if (springPanel != null)
        {
            // Stopping the spring and aiming it at the new position keeps a running spring
            // animation from pulling the panel back.
            springPanel.StopAllCoroutines();
            springPanel.target = panel.transform.localPosition;
        }
    }

    public void SetUnselect()
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            heroList[i].SetUnselect();
        }
    }

    public UserCharacterInfo GetSelectedHero()
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            if (heroList[i].IsSelected())
            {
                return heroList[i].hero;
            }
        }
        return null;
    }

    public void SetSelectHero(UserCharacterInfo hero)
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            if (heroList[i].hero == hero)
            {
                // False because the caller has already loaded this hero into the window.
                heroList[i].SetSelect(false);
                ResetView(i);
                break;
            }
        }
    }
}
