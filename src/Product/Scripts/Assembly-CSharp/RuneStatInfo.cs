/*
 * Fills a scrollable panel with one row for each rune stat, showing the totals that apply to every
 * character. Show sets the localized labels, raises the panel above its host, clears old rows, and
 * schedules AddItem. AddItem then builds the rows and calls ResetView to lay out the grid and move
 * the scroll back to the top.
 */
using Sysanex;
using UnityEngine;

public class RuneStatInfo : UnityEngine.MonoBehaviour
{
	public UIPanel panel;

	public UIGrid grid;

	public UILabel title;

	public UILabel info;

	public UILabel abbLabel;

	public UILabel realLabel;

	private SpringPanel springPanel;

	public void Show()
	{
		Util.SetTitleFont(this.title);
		this.title.text = Locale.Text("통합 룬 스텟 정보");
		this.abbLabel.text = Locale.Text("축약 수치");
		this.realLabel.text = Locale.Text("실제 수치");
		this.info.text = Locale.Text("* 룬 스텟은 모든 캐릭터에 적용됩니다.");
		// The inner panel is drawn one depth above the UIPanel on this object so the rows render
		// over the window's background.
		this.panel.depth = base.gameObject.GetComponent<UIPanel>().depth + 1;
		Util.DestroyChild(this.grid.gameObject, true);
		// AddItem runs 0.1 s after Show, so the rows are built after this call returns and not in
		// the same frame as the clear.
		base.Invoke("AddItem", 0.1f);
	}

	private void AddItem()
	{
		// Indices 0 to 13 are cast to eStatType, so the window shows the first 14 stat types in
		// enum order.
		for (int i = 0; i < 14; i++)
		{
			eStatType eStatType = (eStatType)i;
			UnityEngine.GameObject gameObject = Util.CreateGameObject(eGamePrefabType.UI, "RuneStatInfoItem");
			gameObject.transform.SetParent(this.grid.transform);
			gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = UnityEngine.Vector3.zero;
			RuneStatInfoItem component = gameObject.GetComponent<RuneStatInfoItem>();
			component.Init(eStatType);
		}
		this.ResetView();
	}

	private void ResetView()
	{
		this.grid.Reposition();
		// The position and clip offset are fixed together so the list opens at its start.
		this.panel.transform.localPosition = new UnityEngine.Vector3(0f, -172f, 0f);
		this.panel.clipOffset = new UnityEngine.Vector2(0f, -206.1f);
		if (this.springPanel == null)
		{
			this.springPanel = this.panel.transform.GetComponent<SpringPanel>();
		}
		if (this.springPanel != null)
		{
			// Stopping the SpringPanel and setting its target to the current position stops any
			// leftover scroll motion from dragging the view away from the reset spot.
			this.springPanel.StopAllCoroutines();
			this.springPanel.target = this.panel.transform.localPosition;
		}
	}
}
