/*
 * Builds the dungeon list from the user's dungeon data, one DungeonItem per dungeon, then resets
 * the scroll view. Init clears the grid and fills it 0.1 seconds later, so dungeonList stays empty
 * until then.
 */
using UnityEngine;


using System.Collections.Generic;
using Sysanex;

public class DungeonMenu : MonoBehaviour
{
	public UIPanel panel;
	public UIGrid grid;
	private SpringPanel springPanel;
	
	private List<DungeonItem> dungeonList = new List<DungeonItem>();
	public void Init()
	{
		Util.DestroyChild(grid.gameObject);
		// Invoke finds AddDungeonList by its name string, so renaming that method breaks this
		// call.
		Invoke("AddDungeonList", 0.1f);
	}
	
	private void AddDungeonList()
	{
		dungeonList.Clear();
		
		List<DungeonInfo> heroList = Singleton<DataManager>.Instance.userData.dungeonData.GetDungeonList();
		for(int i = 0; i < heroList.Count; ++i)
		{
			GameObject go = Util.CreateGameObject(eGamePrefabType.UI, "DungeonItem");
			go.transform.SetParent(grid.transform);
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = Vector3.zero;
			DungeonItem item = go.GetComponent<DungeonItem>();
			item.Init(heroList[i]);
			dungeonList.Add(item);
		}
		
		this.grid.Reposition();
		ResetView();
	}
	
	private void ResetView()
	{
		this.grid.Reposition();
		// Puts the panel back at its fixed starting position and clip offset.
		this.panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		this.panel.clipOffset = new Vector2(0.0f, -200.7f);
		Util.SetPanelSize(this.panel);
		
		if( springPanel == null )
			springPanel = this.panel.transform.GetComponent<SpringPanel>(); 
		
		if( springPanel != null ) {
			// Stopping the spring and aiming it at the reset position keeps a running scroll
			// animation from moving the panel away.
			springPanel.StopAllCoroutines();
			springPanel.target = this.panel.transform.localPosition;
		}
	}

	public void ShowQuestArrow()
	{
		// Nothing happens while the menu is inactive; otherwise at least one dungeon row must
		// exist, since the arrow points at the first row's enter frame.
		if (this.gameObject.activeInHierarchy)
		{
			if (SingletonMono_Destroyable<MissionManager>.Instance.GetCurrentMissionID() == eMissionID.DungeonClear ) 
			{
				SingletonMono_Destroyable<SelectArrow>.Instance.DoShow(this.dungeonList[0].enterFrame, 300);
			}		
		}
	}
}
