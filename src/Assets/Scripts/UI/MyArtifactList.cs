/*
 * Builds the scrolling list of artifacts the player owns but has not placed, with one
 * MyArtifactItem per entry. Show sets the labels, swaps between the grid and an empty-list
 * message, clears the grid, and schedules AddItem and ShowQuestArrow on timers. AddItem rebuilds
 * artifactList, which GetSelectedArtifactItem scans later to find the row the player chose.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyArtifactList : MonoBehaviour 
{
	public UIPanel panel;
	public UIGrid grid;
	public UILabel title;
	public GameObject content;
	public UILabel info;

    SpringPanel springPanel;
    List<MyArtifactItem> artifactList = new List<MyArtifactItem>();
  
	public void Show()
    {
		Util.SetTitleFont(title);
		title.text = Locale.Text("내 유물 목록");

		info.text = Locale.Text("배치 가능한 유물 아이템이 없습니다.\r\n유물 상점에서 새로운 유물 아이템을 구입해보세요.");

		if(Singleton<DataManager>.Instance.userData.userArtifactData.GetUnAllocatedArtifactList().Count == 0){
			content.SetActive(false);
			info.gameObject.SetActive(true);
		}else{
			content.SetActive(true);
			info.gameObject.SetActive(false);
		}

		// Draws the scroll panel one layer above this object's own panel.
		panel.depth = gameObject.GetComponent<UIPanel>().depth+1;

        Util.DestroyChild(grid.gameObject);
        // Items are built 0.1 s after the clear. The quest arrow waits 0.5 s so that it normally
        // runs after AddItem has filled artifactList; if the list is still empty, ShowQuestArrow
        // does nothing.
        Invoke("AddItem", 0.1f);
        Invoke("ShowQuestArrow", 0.5f);
    }

    void ShowQuestArrow()
    {
        if( artifactList.Count > 0 )
            artifactList[0].ShowQuestArrow();
    }

    void AddItem()
    {
        // Emptied before refilling, so rows from an earlier Show are never scanned again.
        artifactList.Clear();

        List<UserArtifactInfo> list = Singleton<DataManager>.Instance.userData.userArtifactData.GetUnAllocatedArtifactList();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = Util.CreateGameObject(eGamePrefabType.UI, "MyArtifactItem");
            item.transform.SetParent(grid.transform);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = Vector3.zero;

            MyArtifactItem myArtifactItem = item.GetComponent<MyArtifactItem>();
            myArtifactItem.Init(list[i]);

            artifactList.Add(myArtifactItem);
        }

        ResetView();
    }

    void ResetView()
    {
        grid.Reposition();
        panel.transform.localPosition = new Vector3(0, 51.04f, 0);
        panel.clipOffset = new Vector2(0, -171.3f);

        // The SpringPanel is looked up once and cached. It may be absent, which is why it is
        // null-checked again below.
        if (springPanel == null)
            springPanel = panel.transform.GetComponent<SpringPanel>();

        if (springPanel != null)
        {
            springPanel.StopAllCoroutines();
            // Stopping its coroutines and pointing its target at the position just set keeps a
            // running spring from pulling the panel away from the reset position.
            springPanel.target = panel.transform.localPosition;
        }
    }

    public UserArtifactInfo GetSelectedArtifactItem()
    {
        // Returns the artifact of the first row marked by OnClick_Allocate, or null when no row
        // was marked.
        for (int i = 0; i < artifactList.Count; i++)
        {
            MyArtifactItem artifactItem = artifactList[i];
            if (artifactItem.IsSelected())
                return artifactItem.GetArtifact();
        }

        return null;
    }
}
