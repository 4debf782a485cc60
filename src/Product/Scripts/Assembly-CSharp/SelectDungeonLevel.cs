/*
 * Lists the selectable difficulty levels for one dungeon, newest first. Show fills the header and
 * clears old rows, then schedules AddItem, which builds at most 16 level rows. AddItem places the
 * tutorial arrow on the top row when the current mission is the dungeon-clear step, and then
 * resets the scroll. SetButtonEnable is used by a level row to lock every enter button once a run
 * starts.
 */
using System.Collections.Generic;
using Sysanex;
using UnityEngine;

public class SelectDungeonLevel : UnityEngine.MonoBehaviour
{
	public UIPanel panel;

	public UIGrid grid;

	public UISprite icon;

	public UILabel title;

	private DungeonInfo dungeon;

	private SpringPanel springPanel;

	/// <summary>
	/// Rows in display order; index 0 is the highest cleared level.
	/// </summary>
	private List<SelectDungeonLevelItem> list = new List<SelectDungeonLevelItem>();

	public void Show(DungeonInfo dungeon)
	{
		base.gameObject.SetActive(true);
		// Any arrow still pointing at an earlier screen is hidden, and ShowQuestArrow may place it
		// again after the rows exist.
		SelectArrow.Instance.DoHide();
		this.dungeon = dungeon;
		this.icon.atlas = dungeon.GetAtlas();
		this.icon.spriteName = dungeon.GetIcon();
		this.title.text = dungeon.GetName();
		Util.DestroyChild(this.grid.gameObject, true);
		// Cancelling pending invokes stops an earlier Show from adding a second set of rows when
		// Show is called twice within 0.1 s.
		base.CancelInvoke();
		base.Invoke("AddItem", 0.1f);
	}

	private void AddItem()
	{
		this.list.Clear();
		for (int i = this.dungeon.maxClearLevel; i >= 1; i--)
		{
			UnityEngine.GameObject gameObject = Util.CreateGameObject(eGamePrefabType.UI, "SelectDungeonLevelItem");
			gameObject.transform.SetParent(this.grid.transform);
			gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = UnityEngine.Vector3.zero;
			SelectDungeonLevelItem component = gameObject.GetComponent<SelectDungeonLevelItem>();
			component.Init(this.dungeon, i);
			this.list.Add(component);
			// The check runs after each add, so the list stops at 16 rows. For example, with
			// maxClearLevel 30 it shows levels 30 down to 15.
			if (this.list.Count > 15)
			{
				break;
			}
		}
		this.ShowQuestArrow();
		this.ResetView();
	}

	private void ResetView()
	{
		this.grid.Reposition();
		this.panel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
		// Resets the scroll to the top; Util.SetPanelSize then adjusts the panel size before the
		// spring is stopped.
		this.panel.clipOffset = new UnityEngine.Vector2(0f, -200.7f);
		Util.SetPanelSize(this.panel);
		if (this.springPanel == null)
		{
			this.springPanel = this.panel.transform.GetComponent<SpringPanel>();
		}
		if (this.springPanel != null)
		{
			this.springPanel.StopAllCoroutines();
			this.springPanel.target = this.panel.transform.localPosition;
		}
	}

	private void ShowQuestArrow()
	{
		if (MissionManager.Instance.GetCurrentMissionID() == eMissionID.DungeonClear)
		{
			// Points at the enter button of the first row, which is the highest level.
			SelectArrow.Instance.DoShow(this.list[0].enterButton.gameObject, 300);
		}
	}

	public void OnClick_Close()
	{
		SoundManager.PlayButtonClick();
		this.SetHide();
		// Closing also switches the main menu to the PvP screen.
		MainMenu.Instance.ShowMenu(eMainManu.PvP, false);
	}

	public void SetHide()
	{
		base.gameObject.SetActive(false);
	}

	public void SetButtonEnable(bool enable)
	{
		for (int i = 0; i < this.list.Count; i++)
		{
			this.list[i].SetButtonEnable(enable);
		}
	}
}
