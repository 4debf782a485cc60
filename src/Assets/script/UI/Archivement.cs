/*
 * Builds and refreshes the achievement window. The first Show clears the grid and, a tenth of a
 * second later, fills it with pooled ArchivementItem rows in a fixed order. Later Show calls only
 * ask each existing row to refresh itself. Both paths end in ResetView, which puts the scroll list
 * back at its start position.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------------------
// Archivement
// 업적 창
public class Archivement : MonoBehaviour
{
    /// <summary>
    /// Pooled objects taken in AddItem, added in step with archivementList so the two lists share
    /// indexes.
    /// </summary>
    List<PoolingObjectInfo> poolingList = new List<PoolingObjectInfo>();
    List<ArchivementItem> archivementList = new List<ArchivementItem>();

    public UIPanel panel;
    public UIGrid grid;

    public UILabel title;

    SpringPanel springPanel;

    /// <summary>
    /// Set on the first Show so the rows are built once and afterwards only refreshed.
    /// </summary>
    private bool inited;

    //------------------------------------------------------------------------
    // Show
    public void Show()
    {
        panel.depth = GetComponent<UIPanel>().depth + 1;

        Util.SetTitleFont(title);
        title.text = Locale.Text("업적");

        if (inited == false)
        {
            inited = true;

            Util.DestroyChild(grid.gameObject);

            // The build runs through Invoke, so the rows appear 0.1 s after the window opens.
            Invoke("AddItem", 0.1f);
        }
        else
        {
            UpdateItem();
        }
    }

    private void AddItem()
    {
        List<ArchivementInfo> achiveList = new List<ArchivementInfo>();

        List<ArchivementInfo> list = Singleton<DataManager>.Instance.userData.archivementData.list;

        // Needs at least twelve entries in the user's achievement list; entry 11 is shown before
        // entries 8 to 10, and the rest keep their order.
        achiveList.Add(list[0]);
        achiveList.Add(list[1]);
        achiveList.Add(list[2]);
        achiveList.Add(list[3]);

        achiveList.Add(list[4]);
        achiveList.Add(list[5]);
        achiveList.Add(list[6]);
        achiveList.Add(list[7]);

        achiveList.Add(list[11]);
        achiveList.Add(list[8]);
        achiveList.Add(list[9]);
        achiveList.Add(list[10]);

        for (int i = 0; i < achiveList.Count; i++)
        {
            ArchivementInfo archivement = achiveList[i];

            PoolingObjectInfo poolObject = SingletonMono<PoolingManager>.Instance.GetPoolingObject(eGamePrefabType.UI, "ArchivementItem");
            poolObject.SetParent(grid.transform);

            ArchivementItem item = poolObject.go.GetComponent<ArchivementItem>();
            item.Init(archivement);

            archivementList.Add(item);
            poolingList.Add(poolObject);
        }

        ResetView();
    }

    private void UpdateItem()
    {
        for (int i = 0; i < archivementList.Count; i++)
        {
            ArchivementItem archivementItem = archivementList[i];
            archivementItem.UpdateInfo();
        }

        ResetView();
    }

    /// <summary>
    /// Repositions the grid and puts the clipped panel back at its fixed start position. Any
    /// SpringPanel has its coroutines stopped and its target set to that same position, so a spring
    /// still running from an earlier scroll does not pull the list away.
    /// </summary>
    private void ResetView()
    {
        grid.Reposition();
        panel.transform.localPosition = new Vector3(0, -346.1f, 0);
        panel.clipOffset = new Vector2(0, -46.6f);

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
