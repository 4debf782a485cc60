/*
 * Shows a dialog listing the player's allocated heroes so one can be picked as the representative
 * hero. Show clears the grid and builds the list a tenth of a second later. Each entry is a
 * ChangeRepresentationHeroItem, marked selected when its unit matches the saved representative
 * hero ID.
 */
using UnityEngine;
using System.Collections.Generic;

using Sysanex;
using CodeStage.AntiCheat.ObscuredTypes;

public class ChangeRepresentationHero : MonoBehaviour
{
    public UIPanel panel;
    public UIGrid grid;
    public UILabel title;

    private SpringPanel springPanel;

    public void Show()
    {
        panel.depth = this.GetComponent<UIPanel>().depth + 1;

        Util.SetTitleFont(title);

        title.text = Locale.Text("내 대표 영웅 설정");

        Util.DestroyChild(grid.gameObject, true);

        // Invoke looks the method up by name, so renaming AddItem breaks this call.
        Invoke("AddItem", 0.1f);
    }

    private void AddItem()
    {
        // Heroes from every formation are listed, and each hero's allPosition becomes its item's
        // slot.
        List<UserCharacterInfo> list = DataManager.Instance.userData.userCharacterData.GetAllocatedCharacterList(eFormationType.All);

        eUnitID unitID = (eUnitID)((int)DataManager.Instance.userData.userSaveData.representationHeroID);

        for (int n = 0; n < list.Count; n++)
        {
            GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "ChangeRepresentationHeroItem");
            go.transform.SetParent(grid.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = Vector3.zero;
            ChangeRepresentationHeroItem crhi = go.GetComponent<ChangeRepresentationHeroItem>();

            // Only the entry whose unit equals the saved ID gets the selected marker.
            if(list[n].unitID == unitID)
                crhi.Init((int)list[n].allPosition, list[n].unitID, true);
            else
                crhi.Init((int)list[n].allPosition, list[n].unitID, false);
        }

        ResetView();
    }

    private void ResetView()
    {
        grid.Reposition();

        // Sets a fixed top position and zero clip offset for this list. The spring panel below is
        // stopped and pinned to that position.
        panel.transform.localPosition = new Vector3(0, -106.3f, 0);
        panel.clipOffset = new Vector2(0, 0);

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
}
