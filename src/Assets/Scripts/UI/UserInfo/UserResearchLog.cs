/*
 * Popup listing the research log of guild members. Show records the data, clears the grid and
 * schedules AddItem 0.1 seconds later. AddItem fills the grid with one row per log entry and then
 * resets the scroll view.
 */
using UnityEngine;
using Sysanex;

public class UserResearchLog : MonoBehaviour
{
	public  UIPanel							panel;
    public UIGrid							grid;
	public UILabel							title;
	SpringPanel								springPanel					= null;
	
	UserGuildUserResearchInfo				research;
	
	public void Show(UserGuildUserResearchInfo research)
	{
		
		this.research							= research;
		
        // Draws the list panel one depth above this object's own UIPanel, so the rows render on
        // top.
        panel.depth                             = this.GetComponent<UIPanel>().depth + 1;
        
        Util.SetTitleFont(title);
		title.text								= Locale.Text("길드원 연구 로그");
		
        Util.DestroyChild(grid.gameObject);

        // The rows are built after a short delay instead of right away. AddItem is called by name,
        // so renaming it would silently stop the list from filling.
        Invoke("AddItem", 0.1f);
    }

    void AddItem()
    {
        // Creates one UserResearchLogItem per logList entry under the grid, with unit scale and a
        // zero local position. An empty array leaves the list empty.
        UserGuildResearchUserLogInfoClass[]     equip           = research.logList;
        for (int i = 0; i < equip.Length; i++)
        {
            GameObject tempGo   = Util.CreateGameObject(eGamePrefabType.UI, "UserResearchLogItem");
            tempGo.transform.SetParent(grid.transform);
            tempGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            tempGo.transform.localPosition = Vector3.zero;

            UserResearchLogItem tempItem    = tempGo.GetComponent<UserResearchLogItem>();
            tempItem.Init(equip[i]);
        }
        ResetView();
    }
    void ResetView()
    { 
        grid.Reposition();

        // Moves the scroll panel back to its fixed top position. The position and clip offset
        // change together so the visible region stays aligned.
        panel.transform.localPosition           = new Vector3(0.0f, -303.1f, 0.0f);
        panel.clipOffset                        = new Vector2(0.0f, -92.2f);

		if(springPanel == null)
		{
			springPanel							= panel.transform.GetComponent<SpringPanel>();
		}
	
		// Stops any spring animation that is running and points its target at the reset position,
		// so it doesn't pull the panel back to the old scroll spot.
		if(springPanel != null)
		{
			springPanel.StopAllCoroutines();

			springPanel.target					= panel.transform.localPosition;
		}
    }
}
